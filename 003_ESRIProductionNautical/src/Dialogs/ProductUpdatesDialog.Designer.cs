namespace ESRI.Production.Nautical.Dialogs
{
    partial class ProductUpdatesDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductUpdatesDialog));
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("File Name");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Creation Date", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            this.m_grpProductInformation = new System.Windows.Forms.GroupBox();
            this.m_txtReplica = new System.Windows.Forms.TextBox();
            this.m_lblReplica = new System.Windows.Forms.Label();
            this.m_grpUpdates = new System.Windows.Forms.GroupBox();
            this.m_ugUpdates = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.m_btnApplyAll = new System.Windows.Forms.Button();
            this.m_btnApplyOldest = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.m_grpProductInformation.SuspendLayout();
            this.m_grpUpdates.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ugUpdates)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpProductInformation
            // 
            resources.ApplyResources(this.m_grpProductInformation, "m_grpProductInformation");
            this.m_grpProductInformation.Controls.Add(this.m_txtReplica);
            this.m_grpProductInformation.Controls.Add(this.m_lblReplica);
            this.m_grpProductInformation.Name = "m_grpProductInformation";
            this.m_grpProductInformation.TabStop = false;
            // 
            // m_txtReplica
            // 
            resources.ApplyResources(this.m_txtReplica, "m_txtReplica");
            this.m_txtReplica.Name = "m_txtReplica";
            // 
            // m_lblReplica
            // 
            resources.ApplyResources(this.m_lblReplica, "m_lblReplica");
            this.m_lblReplica.Name = "m_lblReplica";
            // 
            // m_grpUpdates
            // 
            resources.ApplyResources(this.m_grpUpdates, "m_grpUpdates");
            this.m_grpUpdates.Controls.Add(this.m_ugUpdates);
            this.m_grpUpdates.Name = "m_grpUpdates";
            this.m_grpUpdates.TabStop = false;
            // 
            // m_ugUpdates
            // 
            resources.ApplyResources(this.m_ugUpdates, "m_ugUpdates");
            appearance13.BackColor = System.Drawing.SystemColors.Window;
            appearance13.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            resources.ApplyResources(appearance13.FontData, "appearance13.FontData");
            resources.ApplyResources(appearance13, "appearance13");
            appearance13.ForceApplyResources = "FontData|";
            this.m_ugUpdates.DisplayLayout.Appearance = appearance13;
            this.m_ugUpdates.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Width = 218;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Width = 115;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2});
            this.m_ugUpdates.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.m_ugUpdates.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.m_ugUpdates.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.m_ugUpdates.DisplayLayout.EmptyRowSettings.ShowEmptyRows = true;
            appearance14.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance14.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance14.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance14.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance14.FontData, "appearance14.FontData");
            resources.ApplyResources(appearance14, "appearance14");
            appearance14.ForceApplyResources = "FontData|";
            this.m_ugUpdates.DisplayLayout.GroupByBox.Appearance = appearance14;
            appearance15.ForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(appearance15.FontData, "appearance15.FontData");
            resources.ApplyResources(appearance15, "appearance15");
            appearance15.ForceApplyResources = "FontData|";
            this.m_ugUpdates.DisplayLayout.GroupByBox.BandLabelAppearance = appearance15;
            this.m_ugUpdates.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance16.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance16.BackColor2 = System.Drawing.SystemColors.Control;
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance16.ForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(appearance16.FontData, "appearance16.FontData");
            resources.ApplyResources(appearance16, "appearance16");
            appearance16.ForceApplyResources = "FontData|";
            this.m_ugUpdates.DisplayLayout.GroupByBox.PromptAppearance = appearance16;
            this.m_ugUpdates.DisplayLayout.MaxColScrollRegions = 1;
            this.m_ugUpdates.DisplayLayout.MaxRowScrollRegions = 1;
            appearance17.BackColor = System.Drawing.SystemColors.Window;
            appearance17.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(appearance17.FontData, "appearance17.FontData");
            resources.ApplyResources(appearance17, "appearance17");
            appearance17.ForceApplyResources = "FontData|";
            this.m_ugUpdates.DisplayLayout.Override.ActiveCellAppearance = appearance17;
            appearance18.BackColor = System.Drawing.SystemColors.Highlight;
            appearance18.ForeColor = System.Drawing.SystemColors.HighlightText;
            resources.ApplyResources(appearance18.FontData, "appearance18.FontData");
            resources.ApplyResources(appearance18, "appearance18");
            appearance18.ForceApplyResources = "FontData|";
            this.m_ugUpdates.DisplayLayout.Override.ActiveRowAppearance = appearance18;
            this.m_ugUpdates.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.m_ugUpdates.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.m_ugUpdates.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.m_ugUpdates.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.m_ugUpdates.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance19.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance19.FontData, "appearance19.FontData");
            resources.ApplyResources(appearance19, "appearance19");
            appearance19.ForceApplyResources = "FontData|";
            this.m_ugUpdates.DisplayLayout.Override.CardAreaAppearance = appearance19;
            appearance20.BorderColor = System.Drawing.Color.Silver;
            appearance20.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            resources.ApplyResources(appearance20.FontData, "appearance20.FontData");
            resources.ApplyResources(appearance20, "appearance20");
            appearance20.ForceApplyResources = "FontData|";
            this.m_ugUpdates.DisplayLayout.Override.CellAppearance = appearance20;
            this.m_ugUpdates.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.m_ugUpdates.DisplayLayout.Override.CellPadding = 0;
            appearance21.BackColor = System.Drawing.SystemColors.Control;
            appearance21.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance21.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance21.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance21.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance21.FontData, "appearance21.FontData");
            resources.ApplyResources(appearance21, "appearance21");
            appearance21.ForceApplyResources = "FontData|";
            this.m_ugUpdates.DisplayLayout.Override.GroupByRowAppearance = appearance21;
            resources.ApplyResources(appearance22, "appearance22");
            resources.ApplyResources(appearance22.FontData, "appearance22.FontData");
            appearance22.ForceApplyResources = "FontData|";
            this.m_ugUpdates.DisplayLayout.Override.HeaderAppearance = appearance22;
            this.m_ugUpdates.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.m_ugUpdates.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance23.BackColor = System.Drawing.SystemColors.Window;
            appearance23.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance23.FontData, "appearance23.FontData");
            resources.ApplyResources(appearance23, "appearance23");
            appearance23.ForceApplyResources = "FontData|";
            this.m_ugUpdates.DisplayLayout.Override.RowAppearance = appearance23;
            this.m_ugUpdates.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance24.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(appearance24.FontData, "appearance24.FontData");
            resources.ApplyResources(appearance24, "appearance24");
            appearance24.ForceApplyResources = "FontData|";
            this.m_ugUpdates.DisplayLayout.Override.TemplateAddRowAppearance = appearance24;
            this.m_ugUpdates.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.m_ugUpdates.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.m_ugUpdates.Name = "m_ugUpdates";
            // 
            // m_btnApplyAll
            // 
            resources.ApplyResources(this.m_btnApplyAll, "m_btnApplyAll");
            this.m_btnApplyAll.Name = "m_btnApplyAll";
            this.m_btnApplyAll.UseVisualStyleBackColor = true;
            this.m_btnApplyAll.Click += new System.EventHandler(this.m_btnApplyAll_Click);
            // 
            // m_btnApplyOldest
            // 
            resources.ApplyResources(this.m_btnApplyOldest, "m_btnApplyOldest");
            this.m_btnApplyOldest.Name = "m_btnApplyOldest";
            this.m_btnApplyOldest.UseVisualStyleBackColor = true;
            this.m_btnApplyOldest.Click += new System.EventHandler(this.m_btnApplyOldest_Click);
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.m_grpProductInformation);
            this.splitContainer1.Panel1.Controls.Add(this.m_grpUpdates);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.m_btnCancel);
            this.splitContainer1.Panel2.Controls.Add(this.m_btnApplyAll);
            this.splitContainer1.Panel2.Controls.Add(this.m_btnApplyOldest);
            // 
            // ProductUpdatesDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.DialogText = "Product Updates";
            this.Name = "ProductUpdatesDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.m_grpProductInformation.ResumeLayout(false);
            this.m_grpProductInformation.PerformLayout();
            this.m_grpUpdates.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_ugUpdates)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox m_grpProductInformation;
        private System.Windows.Forms.Label m_lblReplica;
        private System.Windows.Forms.TextBox m_txtReplica;
        private System.Windows.Forms.GroupBox m_grpUpdates;
        private System.Windows.Forms.Button m_btnApplyAll;
        private System.Windows.Forms.Button m_btnApplyOldest;
        private System.Windows.Forms.Button m_btnCancel;
        private Infragistics.Win.UltraWinGrid.UltraGrid m_ugUpdates;
        private System.Windows.Forms.SplitContainer splitContainer1;
    }
}
