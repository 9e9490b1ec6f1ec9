using System.Windows.Forms;
namespace ESRI.Production.Aviation.WelreTo.DTPE
{
    partial class MinimaTableForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MinimaTableForm));
            this.grpCategories = new System.Windows.Forms.GroupBox();
            this.chkOverride = new System.Windows.Forms.CheckBox();
            this.chkE = new System.Windows.Forms.CheckBox();
            this.chkD = new System.Windows.Forms.CheckBox();
            this.chkC = new System.Windows.Forms.CheckBox();
            this.chkB = new System.Windows.Forms.CheckBox();
            this.chkA = new System.Windows.Forms.CheckBox();
            this.grpOrder = new System.Windows.Forms.GroupBox();
            this.lstApproaches = new System.Windows.Forms.ListBox();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.grpMinimum = new System.Windows.Forms.GroupBox();
            this.txtSecondaryMin = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.grpCategories.SuspendLayout();
            this.grpOrder.SuspendLayout();
            this.grpMinimum.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpCategories
            // 
            this.grpCategories.Controls.Add(this.chkOverride);
            this.grpCategories.Controls.Add(this.chkE);
            this.grpCategories.Controls.Add(this.chkD);
            this.grpCategories.Controls.Add(this.chkC);
            this.grpCategories.Controls.Add(this.chkB);
            this.grpCategories.Controls.Add(this.chkA);
            resources.ApplyResources(this.grpCategories, "grpCategories");
            this.grpCategories.Name = "grpCategories";
            this.grpCategories.TabStop = false;
            // 
            // chkOverride
            // 
            resources.ApplyResources(this.chkOverride, "chkOverride");
            this.chkOverride.Name = "chkOverride";
            this.chkOverride.UseVisualStyleBackColor = true;
            this.chkOverride.CheckedChanged += new System.EventHandler(this.chkOverride_CheckedChanged);
            // 
            // chkE
            // 
            resources.ApplyResources(this.chkE, "chkE");
            this.chkE.Checked = true;
            this.chkE.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkE.Name = "chkE";
            this.chkE.UseVisualStyleBackColor = true;
            // 
            // chkD
            // 
            resources.ApplyResources(this.chkD, "chkD");
            this.chkD.Checked = true;
            this.chkD.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkD.Name = "chkD";
            this.chkD.UseVisualStyleBackColor = true;
            // 
            // chkC
            // 
            resources.ApplyResources(this.chkC, "chkC");
            this.chkC.Checked = true;
            this.chkC.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkC.Name = "chkC";
            this.chkC.UseVisualStyleBackColor = true;
            // 
            // chkB
            // 
            resources.ApplyResources(this.chkB, "chkB");
            this.chkB.Checked = true;
            this.chkB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkB.Name = "chkB";
            this.chkB.UseVisualStyleBackColor = true;
            // 
            // chkA
            // 
            resources.ApplyResources(this.chkA, "chkA");
            this.chkA.Checked = true;
            this.chkA.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkA.Name = "chkA";
            this.chkA.UseVisualStyleBackColor = true;
            // 
            // grpOrder
            // 
            this.grpOrder.Controls.Add(this.lstApproaches);
            this.grpOrder.Controls.Add(this.btnUp);
            this.grpOrder.Controls.Add(this.btnDown);
            resources.ApplyResources(this.grpOrder, "grpOrder");
            this.grpOrder.Name = "grpOrder";
            this.grpOrder.TabStop = false;
            // 
            // lstApproaches
            // 
            this.lstApproaches.FormattingEnabled = true;
            resources.ApplyResources(this.lstApproaches, "lstApproaches");
            this.lstApproaches.Name = "lstApproaches";
            // 
            // btnUp
            // 
            resources.ApplyResources(this.btnUp, "btnUp");
            this.btnUp.Name = "btnUp";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            resources.ApplyResources(this.btnDown, "btnDown");
            this.btnDown.Name = "btnDown";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // grpMinimum
            // 
            this.grpMinimum.Controls.Add(this.txtSecondaryMin);
            resources.ApplyResources(this.grpMinimum, "grpMinimum");
            this.grpMinimum.Name = "grpMinimum";
            this.grpMinimum.TabStop = false;
            // 
            // txtSecondaryMin
            // 
            resources.ApplyResources(this.txtSecondaryMin, "txtSecondaryMin");
            this.txtSecondaryMin.Name = "txtSecondaryMin";
            this.txtSecondaryMin.TextChanged += new System.EventHandler(this.txtSecondaryMin_TextChanged);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // MinimaTableForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpMinimum);
            this.Controls.Add(this.grpOrder);
            this.Controls.Add(this.grpCategories);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "MinimaTableForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.grpCategories.ResumeLayout(false);
            this.grpCategories.PerformLayout();
            this.grpOrder.ResumeLayout(false);
            this.grpMinimum.ResumeLayout(false);
            this.grpMinimum.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private GroupBox grpCategories;
        private CheckBox chkC;
        private CheckBox chkB;
        private CheckBox chkA;
        private CheckBox chkE;
        private CheckBox chkD;
        private GroupBox grpOrder;
        private ListBox lstApproaches;
        private GroupBox grpMinimum;
        private TextBox txtSecondaryMin;
        private Button btnUp;
        private Button btnDown;
        private Button btnCancel;
        private Button btnOk;
        private CheckBox chkOverride;
    }
}
