using System.Windows.Forms;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Desktop.Dialogs
{
    /// <summary>
    /// Asks for a name (of a preference, a workflow, a reviewer session). PreferenceName is the
    /// name typed; WasCanceled is true unless the dialog was closed with OK.
    /// </summary>
    public class PreferenceNameInputDialog : BaseDialog
    {
        private TextBox m_name;

        public PreferenceNameInputDialog()
        {
            m_name = new TextBox();
            Button okButton = new Button();
            Button cancelButton = new Button();
            m_name.SetBounds(12, 12, 293, 20);
            okButton.Text = "OK";
            okButton.SetBounds(149, 45, 75, 23);
            okButton.Click += (sender, e) =>
            {
                m_blnWasCanceled = false;
                DialogResult = DialogResult.OK;
                Close();
            };
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.SetBounds(230, 45, 75, 23);
            Controls.AddRange(new Control[] { m_name, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(318, 80);
        }

        /// <summary>The name typed.</summary>
        public string PreferenceName
        {
            get { return m_name.Text.Trim(); }
            set { m_name.Text = value; }
        }
    }
}
