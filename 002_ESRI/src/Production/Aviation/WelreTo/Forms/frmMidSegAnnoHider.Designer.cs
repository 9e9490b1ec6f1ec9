namespace ESRI.Production.Aviation.WelreTo.Forms
{
    partial class frmMidSegAnnoHider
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMidSegAnnoHider));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.selectAnnotationClassControl1 = new ESRI.Production.Aviation.WelreTo.Forms.SelectAnnotationClassControl();
            this.MainSplitContainer.Panel1.SuspendLayout();
            this.MainSplitContainer.SuspendLayout();
            this.LeftSplitContainer.Panel1.SuspendLayout();
            this.LeftSplitContainer.Panel2.SuspendLayout();
            this.LeftSplitContainer.SuspendLayout();
            this.RightSplitContainer.Panel1.SuspendLayout();
            this.RightSplitContainer.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainSplitContainer
            // 
            resources.ApplyResources(this.MainSplitContainer, "MainSplitContainer");
            // 
            // LeftSplitContainer
            // 
            resources.ApplyResources(this.LeftSplitContainer, "LeftSplitContainer");
            // 
            // aeronauticalTreeViewUserControl
            // 
            resources.ApplyResources(this.aeronauticalTreeViewUserControl, "aeronauticalTreeViewUserControl");
            // 
            // RightSplitContainer
            // 
            this.RightSplitContainer.Panel1.Controls.Add(this.tableLayoutPanel1);
            this.RightSplitContainer.Panel1Collapsed = false;
            this.RightSplitContainer.Panel2Collapsed = true;
            resources.ApplyResources(this.RightSplitContainer, "RightSplitContainer");
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.selectAnnotationClassControl1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // selectAnnotationClassControl1
            // 
            resources.ApplyResources(this.selectAnnotationClassControl1, "selectAnnotationClassControl1");
            this.selectAnnotationClassControl1.Name = "selectAnnotationClassControl1";
            this.selectAnnotationClassControl1.SelectFeatureClassName="MidSeg";
            this.selectAnnotationClassControl1.AfterSelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.selectAnnotationClassControl1_AfterSelectedIndexChanged);
            // 
            // frmMidSegAnnoHider
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "frmMidSegAnnoHider";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.MainSplitContainer.Panel1.ResumeLayout(false);
            this.MainSplitContainer.ResumeLayout(false);
            this.LeftSplitContainer.Panel1.ResumeLayout(false);
            this.LeftSplitContainer.Panel1.PerformLayout();
            this.LeftSplitContainer.Panel2.ResumeLayout(false);
            this.LeftSplitContainer.ResumeLayout(false);
            this.RightSplitContainer.Panel1.ResumeLayout(false);
            this.RightSplitContainer.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private SelectAnnotationClassControl selectAnnotationClassControl1;

    }
}
