using System;
using System.Windows.Forms;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Desktop.Aeronautical.Forms
{
    /// <summary>
    /// Edits the settings of an element type ("AeroScaleBar": the settings new aeronautical scale
    /// bars start from). The changes are made on a copy and kept when OK is pressed.
    /// </summary>
    public class ElementSettingsPropertyPageDialog : BaseDialog
    {
        private readonly PropertyGrid m_oPropertyGrid = new PropertyGrid();
        private string m_sElementName;
        private IAeroScaleBarSettings m_ipSettings;

        public ElementSettingsPropertyPageDialog()
        {
            m_oPropertyGrid.Dock = DockStyle.Fill;
            m_oPropertyGrid.ToolbarVisible = false;
            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.Click += btnOK_Click;
            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel oButtons = new FlowLayoutPanel();
            oButtons.Dock = DockStyle.Bottom;
            oButtons.FlowDirection = FlowDirection.RightToLeft;
            oButtons.Height = 35;
            oButtons.Controls.Add(btnCancel);
            oButtons.Controls.Add(btnOK);
            Controls.Add(m_oPropertyGrid);
            Controls.Add(oButtons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(360, 300);
        }

        /// <summary>The copy of the settings being edited.</summary>
        public object Settings
        {
            get { return m_ipSettings; }
        }

        /// <summary>
        /// Takes a copy of the settings of the named element type to edit.
        /// </summary>
        public void Initialize(IProductionDatabase ipProductionDatabase, string sElementName)
        {
            m_sElementName = sElementName;
            if (sElementName == "AeroScaleBar")
            {
                m_ipSettings = AeronauticalDesktopProperties.AeroScaleBarSettings.Clone();
            }
            else
            {
                throw new ArgumentException("No settings for the element " + sElementName);
            }
            m_oPropertyGrid.SelectedObject = m_ipSettings;
        }

        /// <summary>Keeps the edited settings for the elements created from now on.</summary>
        public void Apply()
        {
            if (m_sElementName == "AeroScaleBar")
            {
                AeronauticalDesktopProperties.AeroScaleBarSettings = m_ipSettings as AeroScaleBarSettings;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                Apply();
                m_blnWasCanceled = false;
                m_blnWasOKed = true;
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }
    }
}
