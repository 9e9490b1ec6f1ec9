namespace ESRI.Production.Nautical.Dialogs
{
    partial class NTMFieldsForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NTMFieldsForm));
            this.m_listFields = new System.Windows.Forms.ListView();
            this.m_btnSelectAll = new System.Windows.Forms.Button();
            this.m_btnClearAll = new System.Windows.Forms.Button();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_listFields
            // 
            resources.ApplyResources(this.m_listFields, "m_listFields");
            this.m_listFields.CheckBoxes = true;
            this.m_listFields.MultiSelect = false;
            this.m_listFields.Name = "m_listFields";
            this.m_listFields.UseCompatibleStateImageBehavior = false;
            this.m_listFields.View = System.Windows.Forms.View.List;
            // 
            // m_btnSelectAll
            // 
            resources.ApplyResources(this.m_btnSelectAll, "m_btnSelectAll");
            this.m_btnSelectAll.Name = "m_btnSelectAll";
            this.m_btnSelectAll.UseVisualStyleBackColor = true;
            this.m_btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // m_btnClearAll
            // 
            resources.ApplyResources(this.m_btnClearAll, "m_btnClearAll");
            this.m_btnClearAll.Name = "m_btnClearAll";
            this.m_btnClearAll.UseVisualStyleBackColor = true;
            this.m_btnClearAll.Click += new System.EventHandler(this.btnClearAll_Click);
            // 
            // m_btnOK
            // 
            resources.ApplyResources(this.m_btnOK, "m_btnOK");
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // NTMFieldsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_btnClearAll);
            this.Controls.Add(this.m_btnSelectAll);
            this.Controls.Add(this.m_listFields);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NTMFieldsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.NTMFieldsForm_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView m_listFields;
        private System.Windows.Forms.Button m_btnSelectAll;
        private System.Windows.Forms.Button m_btnClearAll;
        private System.Windows.Forms.Button m_btnOK;
        private System.Windows.Forms.Button m_btnCancel;
    }
}
