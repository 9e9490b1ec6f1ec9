namespace PBB.Desktop
{
    partial class PBBOptionsForm
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PBBOptionsForm));
            this.grpMinimaRemarks = new System.Windows.Forms.GroupBox();
            this.lblMinRemarks = new System.Windows.Forms.Label();
            this.lstMinimaRemarks = new System.Windows.Forms.CheckedListBox();
            this.grpMissedApproach = new System.Windows.Forms.GroupBox();
            this.btnMoveToPlanView = new System.Windows.Forms.Button();
            this.btnMoveToPBB = new System.Windows.Forms.Button();
            this.txtPlanViewMissedApproach = new System.Windows.Forms.TextBox();
            this.txtPBBMissedApproach = new System.Windows.Forms.TextBox();
            this.chkSizeOverride = new System.Windows.Forms.CheckBox();
            this.txtHeightOverride = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.grpMinimaRemarks.SuspendLayout();
            this.grpMissedApproach.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpMinimaRemarks
            // 
            this.grpMinimaRemarks.Controls.Add(this.lblMinRemarks);
            this.grpMinimaRemarks.Controls.Add(this.lstMinimaRemarks);
            resources.ApplyResources(this.grpMinimaRemarks, "grpMinimaRemarks");
            this.grpMinimaRemarks.Name = "grpMinimaRemarks";
            this.grpMinimaRemarks.TabStop = false;
            // 
            // lblMinRemarks
            // 
            resources.ApplyResources(this.lblMinRemarks, "lblMinRemarks");
            this.lblMinRemarks.Name = "lblMinRemarks";
            // 
            // lstMinimaRemarks
            // 
            this.lstMinimaRemarks.CheckOnClick = true;
            this.lstMinimaRemarks.FormattingEnabled = true;
            resources.ApplyResources(this.lstMinimaRemarks, "lstMinimaRemarks");
            this.lstMinimaRemarks.Name = "lstMinimaRemarks";
            // 
            // grpMissedApproach
            // 
            this.grpMissedApproach.Controls.Add(this.btnMoveToPlanView);
            this.grpMissedApproach.Controls.Add(this.btnMoveToPBB);
            this.grpMissedApproach.Controls.Add(this.txtPlanViewMissedApproach);
            this.grpMissedApproach.Controls.Add(this.txtPBBMissedApproach);
            resources.ApplyResources(this.grpMissedApproach, "grpMissedApproach");
            this.grpMissedApproach.Name = "grpMissedApproach";
            this.grpMissedApproach.TabStop = false;
            // 
            // btnMoveToPlanView
            // 
            resources.ApplyResources(this.btnMoveToPlanView, "btnMoveToPlanView");
            this.btnMoveToPlanView.Name = "btnMoveToPlanView";
            this.btnMoveToPlanView.UseVisualStyleBackColor = true;
            this.btnMoveToPlanView.Click += new System.EventHandler(this.btnMoveToPlanView_Click);
            // 
            // btnMoveToPBB
            // 
            resources.ApplyResources(this.btnMoveToPBB, "btnMoveToPBB");
            this.btnMoveToPBB.Name = "btnMoveToPBB";
            this.btnMoveToPBB.UseVisualStyleBackColor = true;
            this.btnMoveToPBB.Click += new System.EventHandler(this.btnMoveToPBB_Click);
            // 
            // txtPlanViewMissedApproach
            // 
            resources.ApplyResources(this.txtPlanViewMissedApproach, "txtPlanViewMissedApproach");
            this.txtPlanViewMissedApproach.Name = "txtPlanViewMissedApproach";
            // 
            // txtPBBMissedApproach
            // 
            resources.ApplyResources(this.txtPBBMissedApproach, "txtPBBMissedApproach");
            this.txtPBBMissedApproach.Name = "txtPBBMissedApproach";
            // 
            // chkSizeOverride
            // 
            resources.ApplyResources(this.chkSizeOverride, "chkSizeOverride");
            this.chkSizeOverride.Name = "chkSizeOverride";
            this.chkSizeOverride.UseVisualStyleBackColor = true;
            this.chkSizeOverride.CheckedChanged += new System.EventHandler(this.chkSizeOverride_CheckedChanged);
            // 
            // txtHeightOverride
            // 
            resources.ApplyResources(this.txtHeightOverride, "txtHeightOverride");
            this.txtHeightOverride.Name = "txtHeightOverride";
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
            // PBBOptionsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txtHeightOverride);
            this.Controls.Add(this.chkSizeOverride);
            this.Controls.Add(this.grpMissedApproach);
            this.Controls.Add(this.grpMinimaRemarks);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "PBBOptionsForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.grpMinimaRemarks.ResumeLayout(false);
            this.grpMinimaRemarks.PerformLayout();
            this.grpMissedApproach.ResumeLayout(false);
            this.grpMissedApproach.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox grpMinimaRemarks;
        private System.Windows.Forms.GroupBox grpMissedApproach;
        private System.Windows.Forms.Button btnMoveToPlanView;
        private System.Windows.Forms.Button btnMoveToPBB;
        private System.Windows.Forms.TextBox txtPlanViewMissedApproach;
        private System.Windows.Forms.TextBox txtPBBMissedApproach;
        private System.Windows.Forms.CheckBox chkSizeOverride;
        private System.Windows.Forms.TextBox txtHeightOverride;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.CheckedListBox lstMinimaRemarks;
        private System.Windows.Forms.Label lblMinRemarks;
    }
}
