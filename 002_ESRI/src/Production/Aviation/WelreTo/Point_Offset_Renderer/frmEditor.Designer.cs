namespace ESRI.Production.Aviation.WelreTo.Point_Offset_Renderer
{
    partial class frmEditor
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditor));
            this.label1 = new System.Windows.Forms.Label();
            this.lstOIDs = new System.Windows.Forms.ListBox();
            this.cmdUp = new System.Windows.Forms.Button();
            this.cmdLeft = new System.Windows.Forms.Button();
            this.cmdRight = new System.Windows.Forms.Button();
            this.cmdDown = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.lblXOffset = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblYOffset = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtOffset = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lstOIDs
            // 
            this.lstOIDs.FormattingEnabled = true;
            resources.ApplyResources(this.lstOIDs, "lstOIDs");
            this.lstOIDs.Name = "lstOIDs";
            this.lstOIDs.SelectedIndexChanged += new System.EventHandler(this.lstOIDs_SelectedIndexChanged);
            // 
            // cmdUp
            // 
            this.cmdUp.Image = global::ESRI.Production.Aviation.WelreTo.Properties.Resources.Up_C55385_;
            resources.ApplyResources(this.cmdUp, "cmdUp");
            this.cmdUp.Name = "cmdUp";
            this.cmdUp.UseVisualStyleBackColor = true;
            this.cmdUp.Click += new System.EventHandler(this.cmdUp_Click);
            // 
            // cmdLeft
            // 
            this.cmdLeft.Image = global::ESRI.Production.Aviation.WelreTo.Properties.Resources.Left_C55385_;
            resources.ApplyResources(this.cmdLeft, "cmdLeft");
            this.cmdLeft.Name = "cmdLeft";
            this.cmdLeft.UseVisualStyleBackColor = true;
            this.cmdLeft.Click += new System.EventHandler(this.cmdLeft_Click);
            // 
            // cmdRight
            // 
            this.cmdRight.Image = global::ESRI.Production.Aviation.WelreTo.Properties.Resources.Right_C55385_;
            resources.ApplyResources(this.cmdRight, "cmdRight");
            this.cmdRight.Name = "cmdRight";
            this.cmdRight.UseVisualStyleBackColor = true;
            this.cmdRight.Click += new System.EventHandler(this.cmdRight_Click);
            // 
            // cmdDown
            // 
            this.cmdDown.Image = global::ESRI.Production.Aviation.WelreTo.Properties.Resources.Down_C55385_;
            resources.ApplyResources(this.cmdDown, "cmdDown");
            this.cmdDown.Name = "cmdDown";
            this.cmdDown.UseVisualStyleBackColor = true;
            this.cmdDown.Click += new System.EventHandler(this.cmdDown_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblXOffset
            // 
            resources.ApplyResources(this.lblXOffset, "lblXOffset");
            this.lblXOffset.Name = "lblXOffset";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // lblYOffset
            // 
            resources.ApplyResources(this.lblYOffset, "lblYOffset");
            this.lblYOffset.Name = "lblYOffset";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // txtOffset
            // 
            resources.ApplyResources(this.txtOffset, "txtOffset");
            this.txtOffset.Name = "txtOffset";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // frmEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txtOffset);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lblYOffset);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblXOffset);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmdDown);
            this.Controls.Add(this.cmdRight);
            this.Controls.Add(this.cmdLeft);
            this.Controls.Add(this.cmdUp);
            this.Controls.Add(this.lstOIDs);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEditor";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox lstOIDs;
        private System.Windows.Forms.Button cmdUp;
        private System.Windows.Forms.Button cmdLeft;
        private System.Windows.Forms.Button cmdRight;
        private System.Windows.Forms.Button cmdDown;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblXOffset;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblYOffset;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtOffset;
        private System.Windows.Forms.Label label7;
    }
}
