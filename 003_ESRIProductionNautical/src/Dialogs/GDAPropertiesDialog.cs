/*
 * Edits three depth-area settings: drying height, deepest depth band and a merge flag. The caller
 * seeds them through the public properties before showing the dialog, and Load copies them into
 * the controls. OK parses both text boxes into the backing fields, requires the drying height to
 * be no greater than the deepest depth band, and then only hides the form so the caller can read
 * the results. Cancel and the window's close button both set the inherited m_blnWasCanceled flag
 * to true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Dialogs
{
    /// <summary>
    /// COM-visible dialog with no generated class interface, reached through IGDAPropertiesDialog.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("77B7AAFE-6F5A-404D-8AB6-E921487E96CF")]
    [ComVisible(true)]
    public class GDAPropertiesDialog : BaseDialog, IGDAPropertiesDialog
    {
        // Constructor.
        public GDAPropertiesDialog()
        {
            InitializeComponent();
        }

        #region Private members.

        /// <summary>
        /// These fields back the public properties and are overwritten by OK even when a later
        /// check rejects the input, so callers should read them only after m_blnWasCanceled is
        /// false.
        /// </summary>
        private double m_dDryingHeight;
        private double m_dDeepestDepthBand;
        private bool m_bMergeDepthAreas;
        private bool m_bValidDryingHeight;
        private bool m_bValidDeepestDepthBand;
        #endregion

        public double DryingHeight
        {
            get { return m_dDryingHeight;}
            set { m_dDryingHeight = value; }
        }

        public double DeepestDepthBand
        {
            get { return m_dDeepestDepthBand; }
            set { m_dDeepestDepthBand = value; }
        }

        public bool MergeDepthAreas
        {
            get { return m_bMergeDepthAreas; }
            set { m_bMergeDepthAreas = value; }
        }

        #region Private methods.
        /// <summary>
        /// Both values are parsed before the range check, so the check compares the new drying
        /// height with the new deepest band rather than the seeded one. A parse failure focuses the
        /// bad box and keeps the dialog open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            string strMsg;
            try
            {
                m_dDryingHeight = Double.Parse(textBoxDryingHeight.Text);
            }
            catch (Exception)
            {
                strMsg = Resources.GDA_Invalid_DryingHeight;
                MessageBox.Show(strMsg, Resources.GDA, MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxDryingHeight.Focus();
                return;
            }
            try
            {
                m_dDeepestDepthBand = Double.Parse(textBoxDeepestDepthBand.Text);
            }
            catch (Exception)
            {
                strMsg = Resources.GDA_Invalid_DeepestDepthBand;
                MessageBox.Show(strMsg, Resources.GDA, MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxDeepestDepthBand.Focus();
                return;
            }
            m_bMergeDepthAreas = checkBoxMergeDepthAreas.Checked;
            // For example, a drying height of 2 and a deepest band of 10 passes, while 5 and 3
            // shows the validation message and refocuses the drying height box.
            m_bValidDryingHeight = IsValidDryingHeight(DryingHeight);

            if (!m_bValidDryingHeight)
            {
                strMsg = Resources.GDA_DryingHeight_Validation;
                MessageBox.Show(strMsg, Resources.GDA, MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxDryingHeight.Focus();
                return; 
            }
            m_blnWasCanceled = false;
            // Hiding instead of closing does not raise FormClosed, so the handler there does not
            // reset the flag, and the form stays alive for the caller.
            this.Hide();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            m_blnWasCanceled = true;
            this.Close();
        }

        /// <summary>
        /// Marks the box with an error icon when its text is not a number but leaves e.Cancel
        /// unset, so focus can still move. OK runs the real parse.
        /// </summary>
        private void textBoxDryingHeight_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                Double.Parse(textBoxDryingHeight.Text);
            }
            catch (Exception)
            {
                this.errorProviderDryingHeight.SetError(textBoxDryingHeight, Resources.GDA_Invalid_Number);
                return;
            }
            this.errorProviderDryingHeight.SetError(textBoxDryingHeight, String.Empty);
        }

        private void textBoxDeepestDepthBand_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                Double.Parse(textBoxDeepestDepthBand.Text);
            }
            catch (Exception)
            {
                this.errorProviderDeepestDepthBand.SetError(textBoxDeepestDepthBand, Resources.GDA_Invalid_Number);
                return;
            }
            this.errorProviderDeepestDepthBand.SetError(textBoxDeepestDepthBand, String.Empty);
        }

        /// <summary>
        /// True when the drying height is at or above the deepest band's value, that is
        /// dDryingHeight &lt;= DeepestDepthBand; equal values pass.
        /// </summary>
        private bool IsValidDryingHeight(double dDryingHeight)
        {
            if (dDryingHeight <= DeepestDepthBand)
                return true;
            else
                return false;
        }

        private bool IsValidDeepestDepthBand(double dDeepestDepthBand)
        {
            if (dDeepestDepthBand >= DryingHeight)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Copies the caller-seeded property values into the controls, so the properties must be
        /// set before the form is shown.
        /// </summary>
        private void GDAPropertiesDialog_Load(object sender, EventArgs e)
        {
            textBoxDryingHeight.Text = this.DryingHeight.ToString();
            textBoxDeepestDepthBand.Text = this.DeepestDepthBand.ToString();
            checkBoxMergeDepthAreas.Checked = this.MergeDepthAreas;
            m_bValidDryingHeight = IsValidDryingHeight(DryingHeight);
            m_bValidDeepestDepthBand = IsValidDeepestDepthBand(DeepestDepthBand);
        }

        /// <summary>
        /// Runs after a real close rather than the Hide used by OK, so it forces a cancel result
        /// for user-initiated closes.
        /// </summary>
        private void GDAPropertiesDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // check if the user clicked the "x" button (we don't want to save and would rather treat it as "cancel")
                m_blnWasCanceled = true;
            }
        }
        #endregion

        #region Designer

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox textBoxDryingHeight;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxDeepestDepthBand;
        private System.Windows.Forms.CheckBox checkBoxMergeDepthAreas;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ErrorProvider errorProviderDryingHeight;
        private System.Windows.Forms.ErrorProvider errorProviderDeepestDepthBand;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GDAPropertiesDialog));
            this.textBoxDryingHeight = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxDeepestDepthBand = new System.Windows.Forms.TextBox();
            this.checkBoxMergeDepthAreas = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.errorProviderDryingHeight = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProviderDeepestDepthBand = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderDryingHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderDeepestDepthBand)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxDryingHeight
            // 
            resources.ApplyResources(this.textBoxDryingHeight, "textBoxDryingHeight");
            this.textBoxDryingHeight.Name = "textBoxDryingHeight";
            this.textBoxDryingHeight.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxDryingHeight_Validating);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // textBoxDeepestDepthBand
            // 
            resources.ApplyResources(this.textBoxDeepestDepthBand, "textBoxDeepestDepthBand");
            this.textBoxDeepestDepthBand.Name = "textBoxDeepestDepthBand";
            this.textBoxDeepestDepthBand.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxDeepestDepthBand_Validating);
            // 
            // checkBoxMergeDepthAreas
            // 
            resources.ApplyResources(this.checkBoxMergeDepthAreas, "checkBoxMergeDepthAreas");
            this.checkBoxMergeDepthAreas.Name = "checkBoxMergeDepthAreas";
            this.checkBoxMergeDepthAreas.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // errorProviderDryingHeight
            // 
            this.errorProviderDryingHeight.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProviderDryingHeight.ContainerControl = this;
            // 
            // errorProviderDeepestDepthBand
            // 
            this.errorProviderDeepestDepthBand.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProviderDeepestDepthBand.ContainerControl = this;
            // 
            // GDAPropertiesDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.checkBoxMergeDepthAreas);
            this.Controls.Add(this.textBoxDeepestDepthBand);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxDryingHeight);
            this.DialogText = "Generate Depth Areas";
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GDAPropertiesDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.GDAPropertiesDialog_FormClosed);
            this.Load += new System.EventHandler(this.GDAPropertiesDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderDryingHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderDeepestDepthBand)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
