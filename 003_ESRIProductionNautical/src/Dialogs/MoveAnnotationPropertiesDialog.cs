/*
 * Lets the user toggle bracket, pointer (leader line) and symbology options for moving annotation,
 * and a setting that suppresses the tool's warnings. It holds a copy of a MoveAnnotationProperties
 * struct passed to the constructor, and each checkbox change writes straight into that copy.
 * Because the struct is a value type, the caller must read the MoveAnnotationProperties property
 * back to see the edits. The warning checkbox saves the application settings on every change, and
 * Cancel, the only button, closes the form without undoing anything.
 */
using System;
using System.Windows.Forms;

namespace ESRI.Production.Nautical.Dialogs
{
    public class MoveAnnotationPropertiesDialog : Form
    {
        /// <summary>
        /// Holds a private copy of the struct, so edits here do not reach the caller's variable
        /// until it reads the property.
        /// </summary>
        private MoveAnnotationProperties _oMoveAnnotationProperties;

        /// <summary>
        /// Each read returns a fresh copy of the current option values.
        /// </summary>
        public MoveAnnotationProperties MoveAnnotationProperties
        {
            get { return _oMoveAnnotationProperties; }
        }

        public MoveAnnotationPropertiesDialog(MoveAnnotationProperties oMoveAnnotationProperties)
        {
            InitializeComponent();
            _oMoveAnnotationProperties = oMoveAnnotationProperties;
        }

        private void MoveAnnotationPropertiesDialog_Load(object sender, EventArgs e)
        {
            InitControls();
        }

        /// <summary>
        /// Setting Checked raises the CheckedChanged handlers. This writes the same values back
        /// and, for the warnings box, saves the settings once on load.
        /// </summary>
        private void InitControls()
        {
            BracketsCheckBox.Checked = _oMoveAnnotationProperties.IsBracketsNeeded;
            LeaderLineCheckBox.Checked = _oMoveAnnotationProperties.IsLeaderLineNeeded;
            SymbologyCheckBox.Checked = _oMoveAnnotationProperties.IsSymbologyNeeded;
            DoNotShowWarningsSheckBox.Checked = Tools.Settings.Default.MoveAnnotationToolDoNotShowWarning;
        }

        private void BracketsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            _oMoveAnnotationProperties.IsBracketsNeeded = BracketsCheckBox.Checked;
        }

        private void LeaderLineCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            _oMoveAnnotationProperties.IsLeaderLineNeeded = LeaderLineCheckBox.Checked;
        }

        private void SymbologyCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            _oMoveAnnotationProperties.IsSymbologyNeeded = SymbologyCheckBox.Checked;
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Persists immediately, so the warning choice survives even though the dialog has no OK
        /// button.
        /// </summary>
        private void DoNotShowWarningsSheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Tools.Settings.Default.MoveAnnotationToolDoNotShowWarning = DoNotShowWarningsSheckBox.Checked;
            Tools.Settings.Default.Save();
        }

        #region Designer

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox BracketsCheckBox;
        private System.Windows.Forms.CheckBox LeaderLineCheckBox;
        /// <summary>
        /// The new modifier hides the inherited Form.CancelButton property, so CancelButton inside
        /// this class means this button field.
        /// </summary>
        private new System.Windows.Forms.Button CancelButton;
        private System.Windows.Forms.CheckBox SymbologyCheckBox;
        private System.Windows.Forms.CheckBox DoNotShowWarningsSheckBox;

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
            this.BracketsCheckBox = new System.Windows.Forms.CheckBox();
            this.LeaderLineCheckBox = new System.Windows.Forms.CheckBox();
            this.CancelButton = new System.Windows.Forms.Button();
            this.SymbologyCheckBox = new System.Windows.Forms.CheckBox();
            this.DoNotShowWarningsSheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // BracketsCheckBox
            // 
            this.BracketsCheckBox.AutoSize = true;
            this.BracketsCheckBox.Location = new System.Drawing.Point(12, 35);
            this.BracketsCheckBox.Name = "BracketsCheckBox";
            this.BracketsCheckBox.Size = new System.Drawing.Size(68, 17);
            this.BracketsCheckBox.TabIndex = 0;
            this.BracketsCheckBox.Text = "Brackets";
            this.BracketsCheckBox.UseVisualStyleBackColor = true;
            this.BracketsCheckBox.CheckedChanged += new System.EventHandler(this.BracketsCheckBox_CheckedChanged);
            // 
            // LeaderLineCheckBox
            // 
            this.LeaderLineCheckBox.AutoSize = true;
            this.LeaderLineCheckBox.Location = new System.Drawing.Point(12, 12);
            this.LeaderLineCheckBox.Name = "LeaderLineCheckBox";
            this.LeaderLineCheckBox.Size = new System.Drawing.Size(59, 17);
            this.LeaderLineCheckBox.TabIndex = 1;
            this.LeaderLineCheckBox.Text = "Pointer";
            this.LeaderLineCheckBox.UseVisualStyleBackColor = true;
            this.LeaderLineCheckBox.CheckedChanged += new System.EventHandler(this.LeaderLineCheckBox_CheckedChanged);
            // 
            // CancelButton
            // 
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.Location = new System.Drawing.Point(68, 104);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Size = new System.Drawing.Size(75, 23);
            this.CancelButton.TabIndex = 6;
            this.CancelButton.Text = "Cancel";
            this.CancelButton.UseVisualStyleBackColor = true;
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // SymbologyCheckBox
            // 
            this.SymbologyCheckBox.AutoSize = true;
            this.SymbologyCheckBox.Location = new System.Drawing.Point(12, 58);
            this.SymbologyCheckBox.Name = "SymbologyCheckBox";
            this.SymbologyCheckBox.Size = new System.Drawing.Size(77, 17);
            this.SymbologyCheckBox.TabIndex = 7;
            this.SymbologyCheckBox.Text = "Symbology";
            this.SymbologyCheckBox.UseVisualStyleBackColor = true;
            this.SymbologyCheckBox.CheckedChanged += new System.EventHandler(this.SymbologyCheckBox_CheckedChanged);
            // 
            // DoNotShowWarningsSheckBox
            // 
            this.DoNotShowWarningsSheckBox.AutoSize = true;
            this.DoNotShowWarningsSheckBox.Location = new System.Drawing.Point(12, 81);
            this.DoNotShowWarningsSheckBox.Name = "DoNotShowWarningsSheckBox";
            this.DoNotShowWarningsSheckBox.Size = new System.Drawing.Size(131, 17);
            this.DoNotShowWarningsSheckBox.TabIndex = 8;
            this.DoNotShowWarningsSheckBox.Text = "Do not show warnings";
            this.DoNotShowWarningsSheckBox.UseVisualStyleBackColor = true;
            this.DoNotShowWarningsSheckBox.CheckedChanged += new System.EventHandler(this.DoNotShowWarningsSheckBox_CheckedChanged);
            // 
            // MoveAnnotationPropertiesDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(151, 134);
            this.Controls.Add(this.DoNotShowWarningsSheckBox);
            this.Controls.Add(this.SymbologyCheckBox);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.LeaderLineCheckBox);
            this.Controls.Add(this.BracketsCheckBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MoveAnnotationPropertiesDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Options";
            this.Load += new System.EventHandler(this.MoveAnnotationPropertiesDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
	}

    /// <summary>
    /// A value type, so each assignment or property read copies all three flags.
    /// </summary>
    public struct MoveAnnotationProperties
    {
        public bool IsBracketsNeeded { get; set; }
        public bool IsLeaderLineNeeded { get; set; }
        public bool IsSymbologyNeeded { get; set; }
    }
}
