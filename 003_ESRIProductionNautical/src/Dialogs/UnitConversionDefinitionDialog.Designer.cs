namespace ESRI.Production.Nautical.Dialogs
{
    partial class UnitConversionDefinitionDialog : ESRI.Production.Engine.BaseDialog
    {
        private System.ComponentModel.IContainer m_components;
        private System.Windows.Forms.Button m_buttonOK;
        private System.Windows.Forms.Button m_buttonCancel;
        private Infragistics.Win.UltraWinGrid.UltraGrid m_Grid;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource m_Source;
        private System.Windows.Forms.Button m_buttonAddConversion;
        private System.Windows.Forms.Button m_buttonDeleteConversion;
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.m_components != null))
            {
                this.m_components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UnitConversionDefinitionDialog));
            Infragistics.Win.UltraWinGrid.UltraGridBand gridBand = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn gridColumnOID = new Infragistics.Win.UltraWinGrid.UltraGridColumn("OID");
            Infragistics.Win.UltraWinGrid.UltraGridColumn gridColumnName = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Name");
            Infragistics.Win.UltraWinGrid.UltraGridColumn gridColumnFactor = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Factor");
            Infragistics.Win.UltraWinGrid.UltraGridColumn gridColumnFromUnits = new Infragistics.Win.UltraWinGrid.UltraGridColumn("FromUnits");
            Infragistics.Win.UltraWinGrid.UltraGridColumn gridColumnToUnits = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ToUnits");
            Infragistics.Win.UltraWinGrid.UltraGridColumn gridColumnID = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ID");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn dataColumnOID = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("OID");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn dataColumnName = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Name");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn dataColumnFactor = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Factor");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn dataColumnFromUnits = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("FromUnits");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn dataColumnToUnits = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("ToUnits");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn dataColumnID = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("ID");
            this.m_buttonOK = new System.Windows.Forms.Button();
            this.m_buttonCancel = new System.Windows.Forms.Button();
            this.m_Grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.m_Source = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.m_buttonAddConversion = new System.Windows.Forms.Button();
            this.m_buttonDeleteConversion = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_Grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_Source)).BeginInit();
            this.SuspendLayout();
            // 
            // m_buttonOK
            // 
            resources.ApplyResources(this.m_buttonOK, "m_buttonOK");
            this.m_buttonOK.Name = "m_buttonOK";
            this.m_buttonOK.UseVisualStyleBackColor = true;
            this.m_buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // m_buttonCancel
            // 
            resources.ApplyResources(this.m_buttonCancel, "m_buttonCancel");
            this.m_buttonCancel.Name = "m_buttonCancel";
            this.m_buttonCancel.UseVisualStyleBackColor = true;
            this.m_buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // m_Grid
            // 
            resources.ApplyResources(this.m_Grid, "m_Grid");
            this.m_Grid.DataSource = this.m_Source;
            this.m_Grid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            gridColumnOID.Header.VisiblePosition = 0;
            gridColumnOID.Hidden = true;
            gridColumnOID.SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Disabled;
            gridColumnName.Header.VisiblePosition = 1;
            gridColumnName.Width = 218;
            gridColumnFactor.Header.VisiblePosition = 2;
            gridColumnFactor.SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Disabled;
            gridColumnFactor.Width = 78;
            gridColumnFromUnits.Header.VisiblePosition = 3;
            gridColumnFromUnits.Width = 146;
            gridColumnToUnits.Header.VisiblePosition = 4;
            gridColumnToUnits.Width = 145;
            gridColumnID.Header.VisiblePosition = 5;
            gridColumnID.Hidden = true;
            gridColumnID.SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Disabled;
            gridColumnID.Width = 73;
            gridBand.Columns.AddRange(new object[] {
            gridColumnOID,
            gridColumnName,
            gridColumnFactor,
            gridColumnFromUnits,
            gridColumnToUnits,
            gridColumnID});
            this.m_Grid.DisplayLayout.BandsSerializer.Add(gridBand);
            this.m_Grid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.m_Grid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            this.m_Grid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.m_Grid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.m_Grid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            this.m_Grid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.m_Grid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.m_Grid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.m_Grid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.m_Grid.Name = "m_Grid";
            // 
            // m_Source
            // 
            dataColumnOID.DataType = typeof(int);
            dataColumnOID.ReadOnly = Infragistics.Win.DefaultableBoolean.False;
            dataColumnName.ReadOnly = Infragistics.Win.DefaultableBoolean.False;
            dataColumnFactor.DataType = typeof(double);
            dataColumnFactor.ReadOnly = Infragistics.Win.DefaultableBoolean.False;
            dataColumnFromUnits.DataType = typeof(int);
            dataColumnFromUnits.ReadOnly = Infragistics.Win.DefaultableBoolean.False;
            dataColumnToUnits.DataType = typeof(int);
            dataColumnToUnits.ReadOnly = Infragistics.Win.DefaultableBoolean.False;
            dataColumnID.DataType = typeof(int);
            dataColumnID.ReadOnly = Infragistics.Win.DefaultableBoolean.False;
            this.m_Source.Band.Columns.AddRange(new object[] {
            dataColumnOID,
            dataColumnName,
            dataColumnFactor,
            dataColumnFromUnits,
            dataColumnToUnits,
            dataColumnID});
            // 
            // m_buttonAddConversion
            // 
            resources.ApplyResources(this.m_buttonAddConversion, "m_buttonAddConversion");
            this.m_buttonAddConversion.Name = "m_buttonAddConversion";
            this.m_buttonAddConversion.UseVisualStyleBackColor = true;
            this.m_buttonAddConversion.Click += new System.EventHandler(this.buttonAddConversion_Click);
            // 
            // m_buttonDeleteConversion
            // 
            resources.ApplyResources(this.m_buttonDeleteConversion, "m_buttonDeleteConversion");
            this.m_buttonDeleteConversion.Name = "m_buttonDeleteConversion";
            this.m_buttonDeleteConversion.UseVisualStyleBackColor = true;
            this.m_buttonDeleteConversion.Click += new System.EventHandler(this.buttonDeleteConversion_Click);
            // 
            // UnitConversionDefinitionDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_buttonDeleteConversion);
            this.Controls.Add(this.m_buttonAddConversion);
            this.Controls.Add(this.m_Grid);
            this.Controls.Add(this.m_buttonCancel);
            this.Controls.Add(this.m_buttonOK);
            this.DialogText = "Unit Conversions Definition";
            this.Name = "UnitConversionDefinitionDialog";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.UnitConversionDefinitionDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_Grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_Source)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
