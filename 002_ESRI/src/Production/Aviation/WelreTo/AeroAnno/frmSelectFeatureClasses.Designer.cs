namespace ESRI.Production.Aviation.WelreTo.AeroAnno
{
    partial class frmSelectFeatureClasses
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckedListBox lstFeatureClasses;
        private System.Windows.Forms.Button cmdSelectAll;
        private System.Windows.Forms.Button cmdClearAll;
        private System.Windows.Forms.Button cmdOkay;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Button btnCancel;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSelectFeatureClasses));
            this.lstFeatureClasses = new System.Windows.Forms.CheckedListBox();
            this.cmdSelectAll = new System.Windows.Forms.Button();
            this.cmdClearAll = new System.Windows.Forms.Button();
            this.cmdOkay = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstFeatureClasses
            // 
            this.lstFeatureClasses.CheckOnClick = true;
            resources.ApplyResources(this.lstFeatureClasses, "lstFeatureClasses");
            this.lstFeatureClasses.FormattingEnabled = true;
            this.lstFeatureClasses.Name = "lstFeatureClasses";
            this.tableLayoutPanel1.SetRowSpan(this.lstFeatureClasses, 4);
            this.lstFeatureClasses.Sorted = true;
            this.toolTip1.SetToolTip(this.lstFeatureClasses, resources.GetString("lstFeatureClasses.ToolTip"));
            // 
            // cmdSelectAll
            // 
            resources.ApplyResources(this.cmdSelectAll, "cmdSelectAll");
            this.cmdSelectAll.Name = "cmdSelectAll";
            this.toolTip1.SetToolTip(this.cmdSelectAll, resources.GetString("cmdSelectAll.ToolTip"));
            this.cmdSelectAll.UseVisualStyleBackColor = true;
            this.cmdSelectAll.Click += new System.EventHandler(this.cmdSelectAll_Click);
            // 
            // cmdClearAll
            // 
            resources.ApplyResources(this.cmdClearAll, "cmdClearAll");
            this.cmdClearAll.Name = "cmdClearAll";
            this.toolTip1.SetToolTip(this.cmdClearAll, resources.GetString("cmdClearAll.ToolTip"));
            this.cmdClearAll.UseVisualStyleBackColor = true;
            this.cmdClearAll.Click += new System.EventHandler(this.cmdClearAll_Click);
            // 
            // cmdOkay
            // 
            resources.ApplyResources(this.cmdOkay, "cmdOkay");
            this.cmdOkay.Name = "cmdOkay";
            this.cmdOkay.UseVisualStyleBackColor = true;
            this.cmdOkay.Click += new System.EventHandler(this.cmdOkay_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lstFeatureClasses, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cmdSelectAll, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.cmdClearAll, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel2, 2);
            this.tableLayoutPanel2.Controls.Add(this.cmdOkay, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnCancel, 2, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmSelectFeatureClasses
            // 
            this.AcceptButton = this.cmdOkay;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "frmSelectFeatureClasses";
            this.Load += new System.EventHandler(this.frmSelectFeatureClasses_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
