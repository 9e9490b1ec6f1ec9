namespace ESRI.Production.Aviation.WelreTo.Forms
{
    partial class ManageWorkflow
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageWorkflow));
            this.cmdDeleteProcessFlow = new System.Windows.Forms.Button();
            this.cmdApplyProcessFlow = new System.Windows.Forms.Button();
            this.cmdMoveUp = new System.Windows.Forms.Button();
            this.cmdMoveDown = new System.Windows.Forms.Button();
            this.cmdRemoveFromFlow = new System.Windows.Forms.Button();
            this.cmdAddToFlow = new System.Windows.Forms.Button();
            this.lstProcessInFlow = new System.Windows.Forms.ListBox();
            this.lstAvailableProcesses = new System.Windows.Forms.ListBox();
            this.cmdNewProcessFlow = new System.Windows.Forms.Button();
            this.cboProcessFlow = new System.Windows.Forms.ComboBox();
            this.Label10 = new System.Windows.Forms.Label();
            this.Label9 = new System.Windows.Forms.Label();
            this.Label4 = new System.Windows.Forms.Label();
            this.Label6 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdDeleteProcessFlow
            // 
            this.cmdDeleteProcessFlow.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDeleteProcessFlow.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cmdDeleteProcessFlow, "cmdDeleteProcessFlow");
            this.cmdDeleteProcessFlow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDeleteProcessFlow.Name = "cmdDeleteProcessFlow";
            this.cmdDeleteProcessFlow.UseVisualStyleBackColor = false;
            this.cmdDeleteProcessFlow.Click += new System.EventHandler(this.cmdDeleteProcessFlow_Click);
            // 
            // cmdApplyProcessFlow
            // 
            this.cmdApplyProcessFlow.BackColor = System.Drawing.SystemColors.Control;
            this.cmdApplyProcessFlow.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cmdApplyProcessFlow, "cmdApplyProcessFlow");
            this.cmdApplyProcessFlow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdApplyProcessFlow.Name = "cmdApplyProcessFlow";
            this.cmdApplyProcessFlow.UseVisualStyleBackColor = false;
            this.cmdApplyProcessFlow.Click += new System.EventHandler(this.cmdApplyProcessFlow_Click);
            // 
            // cmdMoveUp
            // 
            resources.ApplyResources(this.cmdMoveUp, "cmdMoveUp");
            this.cmdMoveUp.BackColor = System.Drawing.SystemColors.Control;
            this.cmdMoveUp.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdMoveUp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdMoveUp.MinimumSize = new System.Drawing.Size(33, 25);
            this.cmdMoveUp.Name = "cmdMoveUp";
            this.cmdMoveUp.UseVisualStyleBackColor = false;
            this.cmdMoveUp.Click += new System.EventHandler(this.cmdMoveUp_Click);
            // 
            // cmdMoveDown
            // 
            resources.ApplyResources(this.cmdMoveDown, "cmdMoveDown");
            this.cmdMoveDown.BackColor = System.Drawing.SystemColors.Control;
            this.cmdMoveDown.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdMoveDown.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdMoveDown.MinimumSize = new System.Drawing.Size(33, 25);
            this.cmdMoveDown.Name = "cmdMoveDown";
            this.cmdMoveDown.UseVisualStyleBackColor = false;
            this.cmdMoveDown.Click += new System.EventHandler(this.cmdMoveDown_Click);
            // 
            // cmdRemoveFromFlow
            // 
            this.cmdRemoveFromFlow.BackColor = System.Drawing.SystemColors.Control;
            this.cmdRemoveFromFlow.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cmdRemoveFromFlow, "cmdRemoveFromFlow");
            this.cmdRemoveFromFlow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdRemoveFromFlow.Name = "cmdRemoveFromFlow";
            this.cmdRemoveFromFlow.UseVisualStyleBackColor = false;
            this.cmdRemoveFromFlow.Click += new System.EventHandler(this.cmdRemoveFromFlow_Click);
            // 
            // cmdAddToFlow
            // 
            this.cmdAddToFlow.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAddToFlow.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cmdAddToFlow, "cmdAddToFlow");
            this.cmdAddToFlow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAddToFlow.Name = "cmdAddToFlow";
            this.cmdAddToFlow.UseVisualStyleBackColor = false;
            this.cmdAddToFlow.Click += new System.EventHandler(this.cmdAddToFlow_Click);
            // 
            // lstProcessInFlow
            // 
            this.lstProcessInFlow.BackColor = System.Drawing.SystemColors.Window;
            this.lstProcessInFlow.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.lstProcessInFlow, "lstProcessInFlow");
            this.lstProcessInFlow.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lstProcessInFlow.Name = "lstProcessInFlow";
            this.tableLayoutPanel2.SetRowSpan(this.lstProcessInFlow, 4);
            this.lstProcessInFlow.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstProcessInFlow.SelectedIndexChanged += new System.EventHandler(this.lstProcessInFlow_SelectedIndexChanged);
            // 
            // lstAvailableProcesses
            // 
            this.lstAvailableProcesses.BackColor = System.Drawing.SystemColors.Window;
            this.lstAvailableProcesses.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.lstAvailableProcesses, "lstAvailableProcesses");
            this.lstAvailableProcesses.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lstAvailableProcesses.Name = "lstAvailableProcesses";
            this.tableLayoutPanel2.SetRowSpan(this.lstAvailableProcesses, 4);
            this.lstAvailableProcesses.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            // 
            // cmdNewProcessFlow
            // 
            this.cmdNewProcessFlow.BackColor = System.Drawing.SystemColors.Control;
            this.cmdNewProcessFlow.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cmdNewProcessFlow, "cmdNewProcessFlow");
            this.cmdNewProcessFlow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdNewProcessFlow.Name = "cmdNewProcessFlow";
            this.cmdNewProcessFlow.UseVisualStyleBackColor = false;
            this.cmdNewProcessFlow.Click += new System.EventHandler(this.cmdNewProcessFlow_Click);
            // 
            // cboProcessFlow
            // 
            this.cboProcessFlow.BackColor = System.Drawing.SystemColors.Window;
            this.cboProcessFlow.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cboProcessFlow, "cboProcessFlow");
            this.cboProcessFlow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProcessFlow.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboProcessFlow.Name = "cboProcessFlow";
            this.cboProcessFlow.SelectedIndexChanged += new System.EventHandler(this.cboProcessFlow_SelectedIndexChanged);
            // 
            // Label10
            // 
            this.Label10.BackColor = System.Drawing.SystemColors.Control;
            this.Label10.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.Label10, "Label10");
            this.Label10.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label10.Name = "Label10";
            // 
            // Label9
            // 
            this.Label9.BackColor = System.Drawing.SystemColors.Control;
            this.Label9.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.Label9, "Label9");
            this.Label9.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label9.Name = "Label9";
            // 
            // Label4
            // 
            resources.ApplyResources(this.Label4, "Label4");
            this.Label4.BackColor = System.Drawing.SystemColors.Control;
            this.Label4.Cursor = System.Windows.Forms.Cursors.Default;
            this.Label4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label4.Name = "Label4";
            // 
            // Label6
            // 
            this.Label6.BackColor = System.Drawing.SystemColors.Control;
            this.Label6.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.Label6, "Label6");
            this.Label6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label6.Name = "Label6";
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.cmdApplyProcessFlow, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 2, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.Label9, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.lstAvailableProcesses, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.cmdAddToFlow, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.cmdMoveDown, 3, 3);
            this.tableLayoutPanel2.Controls.Add(this.cmdMoveUp, 3, 2);
            this.tableLayoutPanel2.Controls.Add(this.cmdRemoveFromFlow, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.Label10, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.lstProcessInFlow, 2, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.Label6, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.cboProcessFlow, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.cmdNewProcessFlow, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.cmdDeleteProcessFlow, 2, 1);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.Label4, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.tableLayoutPanel1, 0, 3);
            this.tableLayoutPanel4.Controls.Add(this.tableLayoutPanel2, 0, 2);
            this.tableLayoutPanel4.Controls.Add(this.tableLayoutPanel3, 0, 1);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // ManageWorkflow
            // 
            this.AcceptButton = this.cmdApplyProcessFlow;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tableLayoutPanel4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ManageWorkflow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ManageWorkflow_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public System.Windows.Forms.Button cmdDeleteProcessFlow;
        public System.Windows.Forms.Button cmdApplyProcessFlow;
        public System.Windows.Forms.Button cmdMoveUp;
        public System.Windows.Forms.Button cmdMoveDown;
        public System.Windows.Forms.Button cmdRemoveFromFlow;
        public System.Windows.Forms.Button cmdAddToFlow;
        public System.Windows.Forms.ListBox lstProcessInFlow;
        public System.Windows.Forms.ListBox lstAvailableProcesses;
        public System.Windows.Forms.Button cmdNewProcessFlow;
        public System.Windows.Forms.ComboBox cboProcessFlow;
        public System.Windows.Forms.Label Label10;
        public System.Windows.Forms.Label Label9;
        public System.Windows.Forms.Label Label4;
        public System.Windows.Forms.Label Label6;
        public System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
    }
}
