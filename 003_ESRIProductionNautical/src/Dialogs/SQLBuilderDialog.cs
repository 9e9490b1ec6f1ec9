/*
 * Lets the user build a where clause by picking field names. Initialize collects the field names
 * of every table in a workspace, descending into feature datasets, and shows each name once in
 * alphabetical order. Double-clicking a name inserts it into the clause box at the caret. The OK
 * and Cancel buttons close the form with their DialogResult, and WhereClause returns text only
 * when that result is OK. The list stays empty until Initialize is called.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Nautical.Dialogs
{
    /// <summary>
    /// Builds a where clause for the tables of a workspace: its fields are listed, a double-click
    /// puts one into the clause; OK keeps the clause, Cancel gives an empty one.
    /// </summary>
    public class SQLBuilderDialog : Form
    {
        private readonly ListBox m_lstFields = new ListBox();
        private readonly TextBox m_txtClause = new TextBox();
        private readonly Button m_btnOk = new Button();
        private readonly Button m_btnCancel = new Button();

        public SQLBuilderDialog()
        {
            Text = "SQL Builder";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(360, 300);

            m_lstFields.SetBounds(12, 12, 336, 150);
            m_lstFields.DoubleClick += (sender, e) =>
            {
                // SelectedText replaces any selected text, or inserts at the caret when nothing is
                // selected. The trailing space keeps the next inserted token apart from this one.
                if (m_lstFields.SelectedItem != null)
                    m_txtClause.SelectedText = m_lstFields.SelectedItem.ToString() + " ";
            };
            m_txtClause.Multiline = true;
            m_txtClause.SetBounds(12, 170, 336, 80);
            m_btnOk.Name = "btnOk";
            m_btnOk.Text = "OK";
            m_btnOk.SetBounds(192, 262, 75, 23);
            // A button with a DialogResult closes the modal form with that result when clicked,
            // and WhereClause then reads that result.
            m_btnOk.DialogResult = DialogResult.OK;
            m_btnCancel.Text = "Cancel";
            m_btnCancel.SetBounds(273, 262, 75, 23);
            m_btnCancel.DialogResult = DialogResult.Cancel;
            // Enter activates OK and Escape activates Cancel.
            AcceptButton = m_btnOk;
            CancelButton = m_btnCancel;
            Controls.AddRange(new Control[] { m_lstFields, m_txtClause, m_btnOk, m_btnCancel });
        }

        /// <summary>The clause built, or "" when the dialog was canceled.</summary>
        public string WhereClause
        {
            // Any result other than OK gives "", and that includes closing the dialog from the
            // title bar, which yields Cancel.
            get { return DialogResult == DialogResult.OK ? m_txtClause.Text.Trim() : ""; }
        }

        /// <summary>Lists the fields of the workspace's tables and feature classes (each name once).</summary>
        public void Initialize(IWorkspace ipWorkspace, IApplication ipApp)
        {
            // OrdinalIgnoreCase makes "Depth" and "DEPTH" a single entry, and the spelling added
            // first is the one kept. The set also keeps the names sorted for the list.
            SortedSet<string> fields = new SortedSet<string>(StringComparer.OrdinalIgnoreCase);
            AddFields(ipWorkspace.get_Datasets(esriDatasetType.esriDTAny), fields);
            // Clearing first means a second call to Initialize replaces the list instead of
            // appending to it.
            m_lstFields.Items.Clear();
            foreach (string sField in fields)
                m_lstFields.Items.Add(sField);
        }

        /// <summary>
        /// Feature classes are also ITable, so their fields are collected here. Feature datasets
        /// are entered through Subsets. Datasets of any other type add nothing.
        /// </summary>
        private static void AddFields(IEnumDataset ipDatasets, SortedSet<string> fields)
        {
            // Reset starts the enumeration at the first dataset, even if the enumerator has
            // already been read.
            ipDatasets.Reset();
            for (IDataset ipDataset = ipDatasets.Next(); ipDataset != null; ipDataset = ipDatasets.Next())
            {
                ITable ipTable = ipDataset as ITable;
                if (ipTable != null)
                {
                    for (int i = 0; i < ipTable.Fields.FieldCount; i++)
                        fields.Add(ipTable.Fields.get_Field(i).Name);
                }
                else if (ipDataset.Type == esriDatasetType.esriDTFeatureDataset)
                {
                    AddFields(ipDataset.Subsets, fields);
                }
            }
        }

        /// <summary>Shows the dialog modally over the application window.</summary>
        public DialogResult ShowDialog(int hWnd)
        {
            // A handle of 0 means there is no owner window. Any other handle is wrapped and passed
            // as the owner, so the dialog stays above that window.
            return hWnd == 0 ? ShowDialog() : ShowDialog(new Common.Utilities.WindowWrapper(new IntPtr(hWnd)));
        }
    }
}
