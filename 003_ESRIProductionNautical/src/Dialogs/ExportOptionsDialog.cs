/*
 * Builds an options editor for one export. The constructor creates each class registered in the
 * export properties pages category and keeps those that accept the export. It orders them by
 * descending Priority, hands each one the export, and then shows the export object itself in a
 * property grid. The form has only an OK button, and edits made in the grid go straight to the
 * export object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ESRI.ArcGIS.Output;
using ESRI.ArcGIS.OutputUI;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical.Dialogs
{
    /// <summary>
    /// The options of an export format. The export properties pages registered for export formats
    /// (component category {AE54680B-8099-4A93-8C29-6D727FBCF11A}, the BSB general format page
    /// among them) that take the export are given it, highest priority first; the export's
    /// settings are then shown for editing.
    /// </summary>
    public class ExportOptionsDialog : Form
    {
        public static readonly Guid ExportPropertiesPagesCategory = new Guid("{AE54680B-8099-4A93-8C29-6D727FBCF11A}");

        private readonly IExport m_ipExport;
        private readonly List<IExportPropertiesDialog> m_lstPages = new List<IExportPropertiesDialog>();
        private PropertyGrid m_oPropertyGrid;
        private Button m_btnOK;

        public ExportOptionsDialog(IExport ipExport)
        {
            m_ipExport = ipExport;
            InitializeComponent();
            Text = ipExport.Name;

            IComponentCategoryEnum ipPages = CategoryManager.GetCLSIDsInCategory(ExportPropertiesPagesCategory);
            ipPages.Reset();
            while (ipPages.MoveNext())
            {
                // A CLSID whose object is not an IExportPropertiesDialog gives null through the as
                // cast and is skipped.
                IExportPropertiesDialog ipPage = RegistryHelper.CreateObjectFromCLSID(ipPages.Current) as IExportPropertiesDialog;
                if (ipPage != null && ipPage.IsValidObject(ipExport))
                {
                    m_lstPages.Add(ipPage);
                }
            }
            // Comparing b to a sorts the pages with the highest Priority first, so they are handed
            // the export in that order.
            m_lstPages.Sort((a, b) => b.Priority.CompareTo(a.Priority));
            foreach (IExportPropertiesDialog ipPage in m_lstPages)
            {
                ipPage.SetObject(ipExport);
            }
            m_oPropertyGrid.SelectedObject = ipExport;
        }

        private void InitializeComponent()
        {
            m_oPropertyGrid = new PropertyGrid();
            m_btnOK = new Button();
            SuspendLayout();
            m_oPropertyGrid.Dock = DockStyle.Fill;
            m_oPropertyGrid.ToolbarVisible = false;
            m_btnOK.Text = "OK";
            m_btnOK.DialogResult = DialogResult.OK;
            m_btnOK.Dock = DockStyle.Bottom;
            ClientSize = new Size(320, 360);
            Controls.Add(m_oPropertyGrid);
            Controls.Add(m_btnOK);
            AcceptButton = m_btnOK;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
