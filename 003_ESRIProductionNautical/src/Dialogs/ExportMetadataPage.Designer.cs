#pragma warning disable 1591

namespace ESRI.Production.Nautical.Dialogs
{
    partial class ExportMetadataPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ESRI.Production.Nautical.Controls.MetadataControl metadataPropertyGrid;
        private System.Windows.Forms.GroupBox metadataGroupBox;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportMetadataPage));
            this.metadataPropertyGrid = new ESRI.Production.Nautical.Controls.MetadataControl();
            this.metadataGroupBox = new System.Windows.Forms.GroupBox();
            this.metadataGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // metadataPropertyGrid
            // 
            resources.ApplyResources(this.metadataPropertyGrid, "metadataPropertyGrid");
            this.metadataPropertyGrid.Name = "metadataPropertyGrid";
            // 
            // metadataGroupBox
            // 
            resources.ApplyResources(this.metadataGroupBox, "metadataGroupBox");
            this.metadataGroupBox.Controls.Add(this.metadataPropertyGrid);
            this.metadataGroupBox.Name = "metadataGroupBox";
            this.metadataGroupBox.TabStop = false;
            // 
            // ExportMetadataPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.metadataGroupBox);
            this.Name = "ExportMetadataPage";
            this.SetActive += new System.ComponentModel.CancelEventHandler(this.ExportMetadataPage_SetActive);
            this.WizardNext += new ESRI.Production.Nautical.Controls.WizardPageEventHandler(this.ExportMetadataPage_WizardNext);
            this.WizardBack += new ESRI.Production.Nautical.Controls.WizardPageEventHandler(this.ExportMetadataPage_WizardBack);
            this.Load += new System.EventHandler(this.ExportMetadataPage_Load);
            this.Enter += new System.EventHandler(this.ExportMetadataPage_Enter);
            this.metadataGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
