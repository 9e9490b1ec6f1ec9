/*
 * Shows one text box with OK and Cancel; each button handler sets InputResponse and DialogResult
 * and then closes the form.
 */
using System;
using System.Windows.Forms;

namespace ESRI.Production.Aviation.WelreTo.Forms
{
    /// <summary>
    /// Asks for the name of a new replacement dictionary. InputResponse is the name, or null when
    /// the dialog was cancelled or no name was typed.
    /// </summary>
    public class NewDictionaryForm : Form
    {
        private TextBox m_name;

        public NewDictionaryForm()
        {
            Label label = new Label();
            m_name = new TextBox();
            Button okButton = new Button();
            Button cancelButton = new Button();
            label.Text = "Dictionary name:";
            label.SetBounds(12, 15, 110, 20);
            m_name.SetBounds(125, 12, 180, 20);
            okButton.Text = "OK";
            okButton.SetBounds(149, 45, 75, 23);
            okButton.Click += (sender, e) =>
            {
                // Surrounding spaces are trimmed, so "  Runways " becomes "Runways". A blank or
                // all-space entry gives null while DialogResult is still OK, so callers must check
                // InputResponse as well.
                string sName = m_name.Text.Trim();
                InputResponse = sName.Length == 0 ? null : sName;
                DialogResult = DialogResult.OK;
                Close();
            };
            cancelButton.Text = "Cancel";
            cancelButton.SetBounds(230, 45, 75, 23);
            cancelButton.Click += (sender, e) =>
            {
                // Closing with the title-bar button runs neither handler and leaves InputResponse
                // as it was, which is null on a new form.
                InputResponse = null;
                DialogResult = DialogResult.Cancel;
                Close();
            };
            Controls.AddRange(new Control[] { label, m_name, okButton, cancelButton });
            // Enter and Esc click these buttons, so their handlers run just as they do for a mouse
            // click.
            AcceptButton = okButton;
            CancelButton = cancelButton;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(318, 80);
            Text = Properties.Resources.SaveNewDictionary;
        }

        /// <summary>The name typed, or null.</summary>
        public string InputResponse { get; set; }
    }
}
