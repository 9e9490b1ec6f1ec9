using System;

namespace ESRI.Production.Nautical.Dialogs
{
    partial class NotesEditorDialog
    {
	    /// <summary>
	    /// Required designer variable.
	    /// </summary>
	    private System.ComponentModel.IContainer components = null;

	    #region Windows Form Designer generated code

	    /// <summary>
	    /// Required method for Designer support - do not modify
	    /// the contents of this method with the code editor.
	    /// </summary>
	    private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NotesEditorDialog));
            this.m_chkZoomToFeature = new System.Windows.Forms.CheckBox();
            this.m_splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.m_chbtnGetNotes = new System.Windows.Forms.CheckBox();
            this.m_treeView = new System.Windows.Forms.TreeView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_addEditNoteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.m_rtbNotes = new System.Windows.Forms.RichTextBox();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.m_listViewNotes = new System.Windows.Forms.ListView();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_rtbData = new System.Windows.Forms.RichTextBox();
            this.m_btnUpdate = new System.Windows.Forms.Button();
            this.selectFeaturesToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_splitContainer1.Panel1.SuspendLayout();
            this.m_splitContainer1.Panel2.SuspendLayout();
            this.m_splitContainer1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.m_splitContainer2.Panel1.SuspendLayout();
            this.m_splitContainer2.Panel2.SuspendLayout();
            this.m_splitContainer2.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_chkZoomToFeature
            // 
            resources.ApplyResources(this.m_chkZoomToFeature, "m_chkZoomToFeature");
            this.m_chkZoomToFeature.Name = "m_chkZoomToFeature";
            this.m_chkZoomToFeature.UseVisualStyleBackColor = true;
            this.m_chkZoomToFeature.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // m_splitContainer1
            // 
            resources.ApplyResources(this.m_splitContainer1, "m_splitContainer1");
            this.m_splitContainer1.Name = "m_splitContainer1";
            // 
            // m_splitContainer1.Panel1
            // 
            this.m_splitContainer1.Panel1.Controls.Add(this.m_chbtnGetNotes);
            this.m_splitContainer1.Panel1.Controls.Add(this.m_treeView);
            this.m_splitContainer1.Panel1.Controls.Add(this.m_chkZoomToFeature);
            // 
            // m_splitContainer1.Panel2
            // 
            this.m_splitContainer1.Panel2.Controls.Add(this.m_splitContainer2);
            // 
            // m_chbtnGetNotes
            // 
            resources.ApplyResources(this.m_chbtnGetNotes, "m_chbtnGetNotes");
            this.m_chbtnGetNotes.Name = "m_chbtnGetNotes";
            this.selectFeaturesToolTip.SetToolTip(this.m_chbtnGetNotes, resources.GetString("m_chbtnGetNotes.ToolTip"));
            this.m_chbtnGetNotes.UseVisualStyleBackColor = true;
            this.m_chbtnGetNotes.CheckedChanged += new System.EventHandler(this.chbtnGetNotes_CheckedChanged);
            // 
            // m_treeView
            // 
            resources.ApplyResources(this.m_treeView, "m_treeView");
            this.m_treeView.ContextMenuStrip = this.contextMenuStrip1;
            this.m_treeView.HideSelection = false;
            this.m_treeView.Name = "m_treeView";
            this.m_treeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_addEditNoteToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // m_addEditNoteToolStripMenuItem
            // 
            this.m_addEditNoteToolStripMenuItem.Name = "m_addEditNoteToolStripMenuItem";
            resources.ApplyResources(this.m_addEditNoteToolStripMenuItem, "m_addEditNoteToolStripMenuItem");
            this.m_addEditNoteToolStripMenuItem.Click += new System.EventHandler(this.addEditNoteToolStripMenuItem_Click);
            // 
            // m_splitContainer2
            // 
            resources.ApplyResources(this.m_splitContainer2, "m_splitContainer2");
            this.m_splitContainer2.Name = "m_splitContainer2";
            // 
            // m_splitContainer2.Panel1
            // 
            this.m_splitContainer2.Panel1.Controls.Add(this.m_rtbNotes);
            // 
            // m_splitContainer2.Panel2
            // 
            this.m_splitContainer2.Panel2.Controls.Add(this.splitContainer3);
            // 
            // m_rtbNotes
            // 
            resources.ApplyResources(this.m_rtbNotes, "m_rtbNotes");
            this.m_rtbNotes.Name = "m_rtbNotes";
            this.m_rtbNotes.ReadOnly = true;
            // 
            // splitContainer3
            // 
            resources.ApplyResources(this.splitContainer3, "splitContainer3");
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.m_listViewNotes);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.m_btnCancel);
            this.splitContainer3.Panel2.Controls.Add(this.m_rtbData);
            this.splitContainer3.Panel2.Controls.Add(this.m_btnUpdate);
            // 
            // m_listViewNotes
            // 
            resources.ApplyResources(this.m_listViewNotes, "m_listViewNotes");
            this.m_listViewNotes.CheckBoxes = true;
            this.m_listViewNotes.ContextMenuStrip = this.contextMenuStrip2;
            this.m_listViewNotes.FullRowSelect = true;
            this.m_listViewNotes.GridLines = true;
            this.m_listViewNotes.HideSelection = false;
            this.m_listViewNotes.MultiSelect = false;
            this.m_listViewNotes.Name = "m_listViewNotes";
            this.m_listViewNotes.UseCompatibleStateImageBehavior = false;
            this.m_listViewNotes.View = System.Windows.Forms.View.Details;
            this.m_listViewNotes.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.m_listViewNotes_ItemCheck);
            this.m_listViewNotes.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewNotes_ItemChecked);
            this.m_listViewNotes.MouseClick += new System.Windows.Forms.MouseEventHandler(this.m_listViewNotes_MouseClick);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_editToolStripMenuItem});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            resources.ApplyResources(this.contextMenuStrip2, "contextMenuStrip2");
            this.contextMenuStrip2.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip2_Opening);
            // 
            // m_editToolStripMenuItem
            // 
            this.m_editToolStripMenuItem.Name = "m_editToolStripMenuItem";
            resources.ApplyResources(this.m_editToolStripMenuItem, "m_editToolStripMenuItem");
            this.m_editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripMenuItem_Click);
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // m_rtbData
            // 
            resources.ApplyResources(this.m_rtbData, "m_rtbData");
            this.m_rtbData.Name = "m_rtbData";
            this.m_rtbData.TextChanged += new System.EventHandler(this.rtbData_TextChanged);
            this.m_rtbData.Enter += new System.EventHandler(this.rtbData_Enter);
            this.m_rtbData.Leave += new System.EventHandler(this.rtbData_Leave);
            // 
            // m_btnUpdate
            // 
            resources.ApplyResources(this.m_btnUpdate, "m_btnUpdate");
            this.m_btnUpdate.Name = "m_btnUpdate";
            this.m_btnUpdate.UseVisualStyleBackColor = true;
            this.m_btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // selectFeaturesToolTip.ToolTipTitle 
            // 
            this.selectFeaturesToolTip.ToolTipTitle = "Select Features With Attached Notes";
            // 
            // NotesEditorDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_splitContainer1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NotesEditorDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.m_splitContainer1.Panel1.ResumeLayout(false);
            this.m_splitContainer1.Panel1.PerformLayout();
            this.m_splitContainer1.Panel2.ResumeLayout(false);
            this.m_splitContainer1.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.m_splitContainer2.Panel1.ResumeLayout(false);
            this.m_splitContainer2.Panel2.ResumeLayout(false);
            this.m_splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.contextMenuStrip2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.CheckBox m_chkZoomToFeature;
	    private System.Windows.Forms.SplitContainer m_splitContainer1;
	    private System.Windows.Forms.TreeView m_treeView;
	    private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
	    private System.Windows.Forms.ToolStripMenuItem m_addEditNoteToolStripMenuItem;
	    private System.Windows.Forms.SplitContainer m_splitContainer2;
	    private System.Windows.Forms.RichTextBox m_rtbNotes;
	    private System.Windows.Forms.SplitContainer splitContainer3;
	    private System.Windows.Forms.ListView m_listViewNotes;
	    private System.Windows.Forms.RichTextBox m_rtbData;
	    private System.Windows.Forms.Button m_btnCancel;
	    private System.Windows.Forms.Button m_btnUpdate;
	    private System.Windows.Forms.CheckBox m_chbtnGetNotes;
	    private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
	    private System.Windows.Forms.ToolStripMenuItem m_editToolStripMenuItem;
	    private System.Windows.Forms.ToolTip selectFeaturesToolTip;
    }
}
