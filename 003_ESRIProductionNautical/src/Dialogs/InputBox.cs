/*
 * Shows a fixed modal dialog with a single text box and no control box. ShowInputBox builds one
 * with the given caption, blocks in ShowDialog until Return in the text box closes it, then
 * returns the typed text.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ESRI.Production.Nautical.Dialogs
{
    [ComVisible(false)]
    public class InputBox : Form
    {
        private System.Windows.Forms.TextBox textBox1;
        private System.ComponentModel.Container components = null;
        private InputBox()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
              new System.ComponentModel.ComponentResourceManager(typeof(InputBox));
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();

            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);

            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.textBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "InputBox";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Pressing Return closes the form, which has no close button of its own.
        /// </summary>
        private void textBox1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
                Close();
        }
        public static string ShowInputBox(string sBoxTitle)
        {
            // The title sets both the caption and the form's Name.
            InputBox InpBox = new InputBox { Text = sBoxTitle, Name = sBoxTitle };
            InpBox.ShowDialog();
            // Read after ShowDialog returns, so this is the text present when the form closed.
            return InpBox.textBox1.Text;
        }
    }
}
