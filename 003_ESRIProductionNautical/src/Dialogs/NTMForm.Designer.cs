namespace ESRI.Production.Nautical.Dialogs
{
	partial class NTMForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NTMForm));
			this.BottomToolStripPanel = new System.Windows.Forms.ToolStripPanel();
			this.TopToolStripPanel = new System.Windows.Forms.ToolStripPanel();
			this.RightToolStripPanel = new System.Windows.Forms.ToolStripPanel();
			this.LeftToolStripPanel = new System.Windows.Forms.ToolStripPanel();
			this.ContentPanel = new System.Windows.Forms.ToolStripContentPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.m_cmbTargetLayer = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.m_btnExport = new System.Windows.Forms.Button();
			this.m_gridView = new System.Windows.Forms.DataGridView();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.m_addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_relocateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_selectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_locateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_statusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_completeToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.m_incompleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_commentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_verifyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_verifiedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_unverifiedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_showFieldsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_chartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_actionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_subjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_dateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_XYToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_completedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_editorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_editDateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_targetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_angleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_distanceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_radiusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_widthToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_shiftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_showverifiedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_verNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_btnDeleteNTMGraphic = new System.Windows.Forms.Button();
			this.m_btnListFields = new System.Windows.Forms.Button();
			this.m_btnRelocate = new System.Windows.Forms.Button();
			this.m_chkSelectFeature = new System.Windows.Forms.CheckBox();
			this.m_textBoxEditor = new System.Windows.Forms.TextBox();
			this.selectFeaturesToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.removeNTMToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.toggleColumnToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.relocateToolTip = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.m_gridView)).BeginInit();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// BottomToolStripPanel
			// 
			resources.ApplyResources(this.BottomToolStripPanel, "BottomToolStripPanel");
			this.BottomToolStripPanel.Name = "BottomToolStripPanel";
			this.BottomToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.BottomToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			// 
			// TopToolStripPanel
			// 
			resources.ApplyResources(this.TopToolStripPanel, "TopToolStripPanel");
			this.TopToolStripPanel.Name = "TopToolStripPanel";
			this.TopToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.TopToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			// 
			// RightToolStripPanel
			// 
			resources.ApplyResources(this.RightToolStripPanel, "RightToolStripPanel");
			this.RightToolStripPanel.Name = "RightToolStripPanel";
			this.RightToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.RightToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			// 
			// LeftToolStripPanel
			// 
			resources.ApplyResources(this.LeftToolStripPanel, "LeftToolStripPanel");
			this.LeftToolStripPanel.Name = "LeftToolStripPanel";
			this.LeftToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.LeftToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			// 
			// ContentPanel
			// 
			resources.ApplyResources(this.ContentPanel, "ContentPanel");
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// m_cmbTargetLayer
			// 
			this.m_cmbTargetLayer.FormattingEnabled = true;
			resources.ApplyResources(this.m_cmbTargetLayer, "m_cmbTargetLayer");
			this.m_cmbTargetLayer.Name = "m_cmbTargetLayer";
			this.m_cmbTargetLayer.SelectedIndexChanged += new System.EventHandler(this.cmbTargetLayer_SelectedIndexChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// m_btnExport
			// 
			resources.ApplyResources(this.m_btnExport, "m_btnExport");
			this.m_btnExport.Name = "m_btnExport";
			this.m_btnExport.UseVisualStyleBackColor = true;
			this.m_btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// m_gridView
			// 
			this.m_gridView.AllowUserToAddRows = false;
			this.m_gridView.AllowUserToDeleteRows = false;
			this.m_gridView.AllowUserToResizeRows = false;
			resources.ApplyResources(this.m_gridView, "m_gridView");
			this.m_gridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.m_gridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
			this.m_gridView.ContextMenuStrip = this.contextMenuStrip1;
			this.m_gridView.MultiSelect = false;
			this.m_gridView.Name = "m_gridView";
			this.m_gridView.RowHeadersVisible = false;
			this.m_gridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.m_gridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.m_gridView.ShowEditingIcon = false;
			// 
			// Column1
			// 
			resources.ApplyResources(this.Column1, "Column1");
			this.Column1.Name = "Column1";
			// 
			// Column2
			// 
			resources.ApplyResources(this.Column2, "Column2");
			this.Column2.Name = "Column2";
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_addToolStripMenuItem,
            this.m_relocateToolStripMenuItem,
            this.m_selectToolStripMenuItem,
            this.m_locateToolStripMenuItem,
            this.m_statusToolStripMenuItem,
            this.m_commentToolStripMenuItem,
            this.m_verifyToolStripMenuItem,
            this.m_showFieldsToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
			this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
			// 
			// m_addToolStripMenuItem
			// 
			this.m_addToolStripMenuItem.Name = "m_addToolStripMenuItem";
			resources.ApplyResources(this.m_addToolStripMenuItem, "m_addToolStripMenuItem");
			this.m_addToolStripMenuItem.Click += new System.EventHandler(this.addToolStripMenuItem_Click);
			// 
			// m_relocateToolStripMenuItem
			// 
			this.m_relocateToolStripMenuItem.Name = "m_relocateToolStripMenuItem";
			resources.ApplyResources(this.m_relocateToolStripMenuItem, "m_relocateToolStripMenuItem");
			this.m_relocateToolStripMenuItem.Click += new System.EventHandler(this.relocateToolStripMenuItem_Click);
			// 
			// m_selectToolStripMenuItem
			// 
			this.m_selectToolStripMenuItem.Name = "m_selectToolStripMenuItem";
			resources.ApplyResources(this.m_selectToolStripMenuItem, "m_selectToolStripMenuItem");
			this.m_selectToolStripMenuItem.Click += new System.EventHandler(this.selectToolStripMenuItem_Click);
			// 
			// m_locateToolStripMenuItem
			// 
			this.m_locateToolStripMenuItem.Name = "m_locateToolStripMenuItem";
			resources.ApplyResources(this.m_locateToolStripMenuItem, "m_locateToolStripMenuItem");
			this.m_locateToolStripMenuItem.Click += new System.EventHandler(this.locateToolStripMenuItem_Click);
			// 
			// m_statusToolStripMenuItem
			// 
			this.m_statusToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_completeToolStripMenuItem1,
            this.m_incompleteToolStripMenuItem});
			this.m_statusToolStripMenuItem.Name = "m_statusToolStripMenuItem";
			resources.ApplyResources(this.m_statusToolStripMenuItem, "m_statusToolStripMenuItem");
			// 
			// m_completeToolStripMenuItem1
			// 
			this.m_completeToolStripMenuItem1.Name = "m_completeToolStripMenuItem1";
			resources.ApplyResources(this.m_completeToolStripMenuItem1, "m_completeToolStripMenuItem1");
			this.m_completeToolStripMenuItem1.Click += new System.EventHandler(this.completeToolStripMenuItem_Click);
			// 
			// m_incompleteToolStripMenuItem
			// 
			this.m_incompleteToolStripMenuItem.Name = "m_incompleteToolStripMenuItem";
			resources.ApplyResources(this.m_incompleteToolStripMenuItem, "m_incompleteToolStripMenuItem");
			this.m_incompleteToolStripMenuItem.Click += new System.EventHandler(this.incompleteToolStripMenuItem_Click);
			// 
			// m_commentToolStripMenuItem
			// 
			this.m_commentToolStripMenuItem.Name = "m_commentToolStripMenuItem";
			resources.ApplyResources(this.m_commentToolStripMenuItem, "m_commentToolStripMenuItem");
			this.m_commentToolStripMenuItem.Click += new System.EventHandler(this.commentToolStripMenuItem_Click);
			// 
			// m_verifyToolStripMenuItem
			// 
			this.m_verifyToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_verifiedToolStripMenuItem,
            this.m_unverifiedToolStripMenuItem});
			this.m_verifyToolStripMenuItem.Name = "m_verifyToolStripMenuItem";
			resources.ApplyResources(this.m_verifyToolStripMenuItem, "m_verifyToolStripMenuItem");
			// 
			// m_verifiedToolStripMenuItem
			// 
			this.m_verifiedToolStripMenuItem.Name = "m_verifiedToolStripMenuItem";
			resources.ApplyResources(this.m_verifiedToolStripMenuItem, "m_verifiedToolStripMenuItem");
			this.m_verifiedToolStripMenuItem.Click += new System.EventHandler(this.verifiedToolStripMenuItem_Click);
			// 
			// m_unverifiedToolStripMenuItem
			// 
			this.m_unverifiedToolStripMenuItem.Name = "m_unverifiedToolStripMenuItem";
			resources.ApplyResources(this.m_unverifiedToolStripMenuItem, "m_unverifiedToolStripMenuItem");
			this.m_unverifiedToolStripMenuItem.Click += new System.EventHandler(this.unverifiedToolStripMenuItem_Click);
			// 
			// m_showFieldsToolStripMenuItem
			// 
			this.m_showFieldsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_chartToolStripMenuItem,
            this.m_actionToolStripMenuItem,
            this.m_subjectToolStripMenuItem,
            this.m_dateToolStripMenuItem,
            this.m_XYToolStripMenuItem,
            this.m_completedToolStripMenuItem,
            this.m_editorToolStripMenuItem,
            this.m_editDateToolStripMenuItem,
            this.m_targetToolStripMenuItem,
            this.m_angleToolStripMenuItem,
            this.m_distanceToolStripMenuItem,
            this.m_radiusToolStripMenuItem,
            this.m_widthToolStripMenuItem,
            this.m_shiftToolStripMenuItem,
            this.m_showverifiedToolStripMenuItem,
            this.m_verNameToolStripMenuItem});
			this.m_showFieldsToolStripMenuItem.Name = "m_showFieldsToolStripMenuItem";
			resources.ApplyResources(this.m_showFieldsToolStripMenuItem, "m_showFieldsToolStripMenuItem");
			// 
			// m_chartToolStripMenuItem
			// 
			this.m_chartToolStripMenuItem.Name = "m_chartToolStripMenuItem";
			resources.ApplyResources(this.m_chartToolStripMenuItem, "m_chartToolStripMenuItem");
			// 
			// m_actionToolStripMenuItem
			// 
			this.m_actionToolStripMenuItem.Name = "m_actionToolStripMenuItem";
			resources.ApplyResources(this.m_actionToolStripMenuItem, "m_actionToolStripMenuItem");
			// 
			// m_subjectToolStripMenuItem
			// 
			this.m_subjectToolStripMenuItem.Name = "m_subjectToolStripMenuItem";
			resources.ApplyResources(this.m_subjectToolStripMenuItem, "m_subjectToolStripMenuItem");
			// 
			// m_dateToolStripMenuItem
			// 
			this.m_dateToolStripMenuItem.Name = "m_dateToolStripMenuItem";
			resources.ApplyResources(this.m_dateToolStripMenuItem, "m_dateToolStripMenuItem");
			// 
			// m_XYToolStripMenuItem
			// 
			this.m_XYToolStripMenuItem.Name = "m_XYToolStripMenuItem";
			resources.ApplyResources(this.m_XYToolStripMenuItem, "m_XYToolStripMenuItem");
			// 
			// m_completedToolStripMenuItem
			// 
			this.m_completedToolStripMenuItem.Name = "m_completedToolStripMenuItem";
			resources.ApplyResources(this.m_completedToolStripMenuItem, "m_completedToolStripMenuItem");
			// 
			// m_editorToolStripMenuItem
			// 
			this.m_editorToolStripMenuItem.Name = "m_editorToolStripMenuItem";
			resources.ApplyResources(this.m_editorToolStripMenuItem, "m_editorToolStripMenuItem");
			// 
			// m_editDateToolStripMenuItem
			// 
			this.m_editDateToolStripMenuItem.Name = "m_editDateToolStripMenuItem";
			resources.ApplyResources(this.m_editDateToolStripMenuItem, "m_editDateToolStripMenuItem");
			// 
			// m_targetToolStripMenuItem
			// 
			this.m_targetToolStripMenuItem.Name = "m_targetToolStripMenuItem";
			resources.ApplyResources(this.m_targetToolStripMenuItem, "m_targetToolStripMenuItem");
			// 
			// m_angleToolStripMenuItem
			// 
			this.m_angleToolStripMenuItem.Name = "m_angleToolStripMenuItem";
			resources.ApplyResources(this.m_angleToolStripMenuItem, "m_angleToolStripMenuItem");
			// 
			// m_distanceToolStripMenuItem
			// 
			this.m_distanceToolStripMenuItem.Name = "m_distanceToolStripMenuItem";
			resources.ApplyResources(this.m_distanceToolStripMenuItem, "m_distanceToolStripMenuItem");
			// 
			// m_radiusToolStripMenuItem
			// 
			this.m_radiusToolStripMenuItem.Name = "m_radiusToolStripMenuItem";
			resources.ApplyResources(this.m_radiusToolStripMenuItem, "m_radiusToolStripMenuItem");
			// 
			// m_widthToolStripMenuItem
			// 
			this.m_widthToolStripMenuItem.Name = "m_widthToolStripMenuItem";
			resources.ApplyResources(this.m_widthToolStripMenuItem, "m_widthToolStripMenuItem");
			// 
			// m_shiftToolStripMenuItem
			// 
			this.m_shiftToolStripMenuItem.Name = "m_shiftToolStripMenuItem";
			resources.ApplyResources(this.m_shiftToolStripMenuItem, "m_shiftToolStripMenuItem");
			// 
			// m_showverifiedToolStripMenuItem
			// 
			this.m_showverifiedToolStripMenuItem.Name = "m_showverifiedToolStripMenuItem";
			resources.ApplyResources(this.m_showverifiedToolStripMenuItem, "m_showverifiedToolStripMenuItem");
			// 
			// m_verNameToolStripMenuItem
			// 
			this.m_verNameToolStripMenuItem.Name = "m_verNameToolStripMenuItem";
			resources.ApplyResources(this.m_verNameToolStripMenuItem, "m_verNameToolStripMenuItem");
			// 
			// m_btnDeleteNTMGraphic
			// 
			resources.ApplyResources(this.m_btnDeleteNTMGraphic, "m_btnDeleteNTMGraphic");
			this.m_btnDeleteNTMGraphic.Image = global::ESRI.Production.Nautical.Properties.Resources.DeleteNTMGraphicImg;
			this.m_btnDeleteNTMGraphic.Name = "m_btnDeleteNTMGraphic";
			this.removeNTMToolTip.SetToolTip(this.m_btnDeleteNTMGraphic, resources.GetString("m_btnDeleteNTMGraphic.ToolTip"));
			this.m_btnDeleteNTMGraphic.UseVisualStyleBackColor = true;
			this.m_btnDeleteNTMGraphic.Click += new System.EventHandler(this.btnDeleteNTMGraphic_Click);
			// 
			// m_btnListFields
			// 
			resources.ApplyResources(this.m_btnListFields, "m_btnListFields");
			this.m_btnListFields.Image = global::ESRI.Production.Nautical.Properties.Resources.ListFieldsImg2;
			this.m_btnListFields.Name = "m_btnListFields";
			this.toggleColumnToolTip.SetToolTip(this.m_btnListFields, resources.GetString("m_btnListFields.ToolTip"));
			this.m_btnListFields.UseVisualStyleBackColor = true;
			this.m_btnListFields.Click += new System.EventHandler(this.btnListFields_Click);
			// 
			// m_btnRelocate
			// 
			resources.ApplyResources(this.m_btnRelocate, "m_btnRelocate");
			this.m_btnRelocate.Image = global::ESRI.Production.Nautical.Properties.Resources.RelocateImg;
			this.m_btnRelocate.Name = "m_btnRelocate";
			this.relocateToolTip.SetToolTip(this.m_btnRelocate, resources.GetString("m_btnRelocate.ToolTip"));
			this.m_btnRelocate.UseVisualStyleBackColor = true;
			this.m_btnRelocate.Click += new System.EventHandler(this.btnRelocate_Click);
			// 
			// m_chkSelectFeature
			// 
			resources.ApplyResources(this.m_chkSelectFeature, "m_chkSelectFeature");
			this.m_chkSelectFeature.Image = global::ESRI.Production.Nautical.Properties.Resources.SelectFeature2;
			this.m_chkSelectFeature.Name = "m_chkSelectFeature";
			this.selectFeaturesToolTip.SetToolTip(this.m_chkSelectFeature, resources.GetString("m_chkSelectFeature.ToolTip"));
			this.m_chkSelectFeature.UseVisualStyleBackColor = true;
			this.m_chkSelectFeature.CheckedChanged += new System.EventHandler(this.chkSelectFeature_CheckedChanged);
			// 
			// m_textBoxEditor
			// 
			this.m_textBoxEditor.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.m_textBoxEditor, "m_textBoxEditor");
			this.m_textBoxEditor.Name = "m_textBoxEditor";
			this.m_textBoxEditor.ReadOnly = true;
			this.m_textBoxEditor.DoubleClick += new System.EventHandler(this.textBoxEditor_DoubleClick);
			this.m_textBoxEditor.Leave += new System.EventHandler(this.textBoxEditor_Leave);
			// 
			// selectFeaturesToolTip
			// 
			this.selectFeaturesToolTip.ToolTipTitle = "Select Features In Target Layer";
			// 
			// removeNTMToolTip
			// 
			this.removeNTMToolTip.ToolTipTitle = "Remove NTM Graphics";
			// 
			// toggleColumnToolTip
			// 
			this.toggleColumnToolTip.ToolTipTitle = "Toggle Column Visibility";
			// 
			// relocateToolTip
			// 
			this.relocateToolTip.ToolTipTitle = "Relocate";
			// 
			// NTMForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_textBoxEditor);
			this.Controls.Add(this.m_chkSelectFeature);
			this.Controls.Add(this.m_btnRelocate);
			this.Controls.Add(this.m_btnListFields);
			this.Controls.Add(this.m_btnDeleteNTMGraphic);
			this.Controls.Add(this.m_gridView);
			this.Controls.Add(this.m_btnExport);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.m_cmbTargetLayer);
			this.Controls.Add(this.label1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NTMForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.NTMForm_FormClosed);
			((System.ComponentModel.ISupportInitialize)(this.m_gridView)).EndInit();
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox m_cmbTargetLayer;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button m_btnExport;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
		private System.Windows.Forms.Button m_btnDeleteNTMGraphic;
		private System.Windows.Forms.Button m_btnListFields;
		private System.Windows.Forms.Button m_btnRelocate;
		private System.Windows.Forms.CheckBox m_chkSelectFeature;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem m_addToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_relocateToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_selectToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_locateToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_statusToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_incompleteToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_commentToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_verifyToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_verifiedToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_unverifiedToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_showFieldsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_chartToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_actionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_subjectToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_dateToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_XYToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_completedToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_editorToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_editDateToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_targetToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_angleToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_distanceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_radiusToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_widthToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_shiftToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_showverifiedToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_verNameToolStripMenuItem;
		private System.Windows.Forms.ToolTip selectFeaturesToolTip;
		public System.Windows.Forms.DataGridView m_gridView;
		private System.Windows.Forms.ToolStripPanel BottomToolStripPanel;
		private System.Windows.Forms.ToolStripPanel TopToolStripPanel;
		private System.Windows.Forms.ToolStripPanel RightToolStripPanel;
		private System.Windows.Forms.ToolStripPanel LeftToolStripPanel;
		private System.Windows.Forms.ToolStripContentPanel ContentPanel;
		private System.Windows.Forms.TextBox m_textBoxEditor;
		private System.Windows.Forms.ToolTip removeNTMToolTip;
		private System.Windows.Forms.ToolTip toggleColumnToolTip;
		private System.Windows.Forms.ToolTip relocateToolTip;
	    private System.Windows.Forms.ToolStripMenuItem m_completeToolStripMenuItem1;
	}
}
