/*
 * Manages find-and-replace dictionaries kept in a geodatabase and applies them to text fields of
 * tables in a second workspace. Opening a dictionary workspace loads a PLTSDictionaryManager into
 * m_dictionaryManager, and its dictionary names fill cbxDictList. Selecting a name copies that
 * dictionary's entries into dsDictEntries, which backs grdDictEntries. Grid edits set
 * m_currentDictionaryDirty, and the save paths copy the grid back into the manager with
 * SaveDirtyDictionary before calling Save on m_workspace. In the second group the user picks an
 * apply workspace (m_currentApplyWorkspace) and builds table/field pairs in dsApplyTable, which
 * can be saved to or loaded from a table with TableName and FieldName fields. Apply builds a
 * temporary dictionary from the selected grid rows and runs it over every pair inside one edit
 * operation.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Geodatabase;
using Infragistics.Win.UltraWinDataSource;

namespace ESRI.Production.Aviation.WelreTo.Forms
{
    /// <summary>
    /// A fixed dialog whose handlers share four fields declared at the end of the class: the
    /// dictionary workspace, the apply workspace, the dictionary manager and the dirty flag. Most
    /// buttons start disabled and are enabled as those fields get filled.
    /// </summary>
    public class ReplacementDictionaryForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnClose;
        private Infragistics.Win.Misc.UltraButton btnOptionsDelete;
        private Infragistics.Win.Misc.UltraButton btnOptionsImport;
        private Infragistics.Win.Misc.UltraButton btnOptionsExport;
        /// <summary>
        /// Drop-down button whose popup is panel1, which holds the export, import and delete
        /// buttons. A click on the button itself runs btnOptions_Click, which creates a new
        /// dictionary.
        /// </summary>
        private Infragistics.Win.Misc.UltraDropDownButton btnOptions;
        private System.Windows.Forms.Button btnOpenWorkspace;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
        private System.Windows.Forms.Button btnApplyWorkspace;
        private System.Windows.Forms.Button btnApply;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox3;
        private System.Windows.Forms.Button btnSaveSelected;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.Button btnSaveDict;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.ComboBox cbxTables;
        private System.Windows.Forms.ComboBox cbxDictList;
        private System.Windows.Forms.ComboBox cbxFields;
        /// <summary>
        /// Read-only display of the dictionary workspace name. btnOpenWorkspace_Click also treats
        /// an empty value here as the sign that no dictionary workspace has been opened yet.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtWorkspace;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtApplyWorkspace;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
        private Infragistics.Win.Misc.UltraLabel lblTable;
        private Infragistics.Win.Misc.UltraPopupControlContainer ultraPopupControlContainer1;
        /// <summary>
        /// Lists the table/field pairs in dsApplyTable. Cells cannot be edited or deleted here, so
        /// pairs come only from btnAdd_Click and btnLoad_Click.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid2;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdDictEntries;
        /// <summary>
        /// Rows of the shown dictionary, in column order Select, Search Text, Replacement Text,
        /// ObjectID, IsDirty, KeySave, Type. The constructor addresses captions by these positions,
        /// so reordering the columns breaks the captions.
        /// </summary>
        private Infragistics.Win.UltraWinDataSource.UltraDataSource dsDictEntries;
        /// <summary>
        /// Table/field pairs with columns Table, Field and a hidden WorkspacePath.
        /// </summary>
        private Infragistics.Win.UltraWinDataSource.UltraDataSource dsApplyTable;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the designer layout, replaces column captions with resource strings, and disables
        /// everything that needs a workspace or a chosen dictionary.
        /// </summary>
        public ReplacementDictionaryForm()
        {
            InitializeComponent();

            // Columns are picked by index: 0, 1, 2 and 6 of the entries band (Select, Search Text,
            // Replacement Text, Type) and 0, 1 of the tables band. Positions 3 to 5 are hidden
            // columns and keep their designer captions.
            Infragistics.Win.UltraWinGrid.UltraGridColumn column = grdDictEntries.DisplayLayout.Bands[0].Columns[0];
            column.Header.Caption = Properties.Resources.grdDictEntries_Select;
            column = grdDictEntries.DisplayLayout.Bands[0].Columns[1];
            column.Header.Caption = Properties.Resources.grdDictEntries_SearchText;
            column = grdDictEntries.DisplayLayout.Bands[0].Columns[2];
            column.Header.Caption = Properties.Resources.grdDictEntries_Replacement;
            column = grdDictEntries.DisplayLayout.Bands[0].Columns[6];
            column.Header.Caption = Properties.Resources.grdDictEntries_Type;
            column = ultraGrid2.DisplayLayout.Bands[0].Columns[0];
            column.Header.Caption = Properties.Resources.ultraGrid2_Table;
            column = ultraGrid2.DisplayLayout.Bands[0].Columns[1];
            column.Header.Caption = Properties.Resources.ultraGrid2_Field;

            // These are re-enabled later. Selecting a dictionary enables export, delete, apply and
            // save-dictionary. Opening a dictionary workspace enables save-selected. Choosing an
            // apply workspace enables load, and adding a pair enables the pair save button.
            btnOptionsExport.Enabled = false;
            btnSave.Enabled = false;
            btnOptionsDelete.Enabled = false;
            btnApply.Enabled = false;
            btnSaveDict.Enabled = false;
            // The grid stays disabled until cbxDictList_SelectedIndexChanged shows a dictionary,
            // so no edits can mark the dictionary dirty before one is loaded.
            grdDictEntries.Enabled = false;
            btnLoad.Enabled = false;
            btnSaveSelected.Enabled = false;
            m_currentDictionaryDirty = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns ultraPopupControlContainer1, before the
            // base form cleans up its controls.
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReplacementDictionaryForm));
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("DictionaryEntries", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Select");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Search Text");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Replacement Text");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ObjectID");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("IsDirty");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("KeySave");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Type", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Select");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn2 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Search Text");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn3 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Replacement Text");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn4 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("ObjectID");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn5 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("IsDirty");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn6 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("KeySave");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn7 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Type");
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Tables", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn14 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Table", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Descending, false);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn15 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Field");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn16 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("WorkspacePath");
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
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn14 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Table");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn15 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Field");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn16 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("WorkspacePath");
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.btnOptions = new Infragistics.Win.Misc.UltraDropDownButton();
            this.ultraPopupControlContainer1 = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnOptionsExport = new Infragistics.Win.Misc.UltraButton();
            this.btnOptionsImport = new Infragistics.Win.Misc.UltraButton();
            this.btnOptionsDelete = new Infragistics.Win.Misc.UltraButton();
            this.cbxDictList = new System.Windows.Forms.ComboBox();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.btnOpenWorkspace = new System.Windows.Forms.Button();
            this.txtWorkspace = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            this.btnSaveDict = new System.Windows.Forms.Button();
            this.btnSaveSelected = new System.Windows.Forms.Button();
            this.grdDictEntries = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.dsDictEntries = new Infragistics.Win.UltraWinDataSource.UltraDataSource();
            this.ultraGroupBox3 = new Infragistics.Win.Misc.UltraGroupBox();
            this.cbxTables = new System.Windows.Forms.ComboBox();
            this.lblTable = new Infragistics.Win.Misc.UltraLabel();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.ultraGrid2 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.dsApplyTable = new Infragistics.Win.UltraWinDataSource.UltraDataSource();
            this.btnAdd = new System.Windows.Forms.Button();
            this.cbxFields = new System.Windows.Forms.ComboBox();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.btnApplyWorkspace = new System.Windows.Forms.Button();
            this.txtApplyWorkspace = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtWorkspace)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdDictEntries)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsDictEntries)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).BeginInit();
            this.ultraGroupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsApplyTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtApplyWorkspace)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Controls.Add(this.btnOptions);
            this.ultraGroupBox1.Controls.Add(this.cbxDictList);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel2);
            this.ultraGroupBox1.Controls.Add(this.btnOpenWorkspace);
            this.ultraGroupBox1.Controls.Add(this.txtWorkspace);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel1);
            this.ultraGroupBox1.Controls.Add(this.panel1);
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.SupportThemes = false;
            // 
            // btnOptions
            // 
            resources.ApplyResources(this.btnOptions, "btnOptions");
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.PopupItemKey = "panel1";
            this.btnOptions.PopupItemProvider = this.ultraPopupControlContainer1;
            this.btnOptions.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
            // 
            // ultraPopupControlContainer1
            // 
            this.ultraPopupControlContainer1.PopupControl = this.panel1;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.btnOptionsExport);
            this.panel1.Controls.Add(this.btnOptionsImport);
            this.panel1.Controls.Add(this.btnOptionsDelete);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnOptionsExport
            // 
            this.btnOptionsExport.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
            resources.ApplyResources(this.btnOptionsExport, "btnOptionsExport");
            this.btnOptionsExport.Name = "btnOptionsExport";
            this.btnOptionsExport.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnOptionsExport.Click += new System.EventHandler(this.btnOptionsExport_Click);
            // 
            // btnOptionsImport
            // 
            appearance5.TextHAlign = Infragistics.Win.HAlign.Center;
            this.btnOptionsImport.Appearance = appearance5;
            this.btnOptionsImport.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
            resources.ApplyResources(this.btnOptionsImport, "btnOptionsImport");
            this.btnOptionsImport.Name = "btnOptionsImport";
            this.btnOptionsImport.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnOptionsImport.Click += new System.EventHandler(this.btnOptionsImport_Click);
            // 
            // btnOptionsDelete
            // 
            this.btnOptionsDelete.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
            resources.ApplyResources(this.btnOptionsDelete, "btnOptionsDelete");
            this.btnOptionsDelete.Name = "btnOptionsDelete";
            this.btnOptionsDelete.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnOptionsDelete.Click += new System.EventHandler(this.btnOptionsDelete_Click);
            // 
            // cbxDictList
            // 
            this.cbxDictList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbxDictList, "cbxDictList");
            this.cbxDictList.Name = "cbxDictList";
            this.cbxDictList.SelectedIndexChanged += new System.EventHandler(this.cbxDictList_SelectedIndexChanged);
            this.cbxDictList.Click += new System.EventHandler(this.cbxDictList_Click);
            // 
            // ultraLabel2
            // 
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // btnOpenWorkspace
            // 
            resources.ApplyResources(this.btnOpenWorkspace, "btnOpenWorkspace");
            this.btnOpenWorkspace.Name = "btnOpenWorkspace";
            this.btnOpenWorkspace.Click += new System.EventHandler(this.btnOpenWorkspace_Click);
            // 
            // txtWorkspace
            // 
            resources.ApplyResources(this.txtWorkspace, "txtWorkspace");
            this.txtWorkspace.Name = "txtWorkspace";
            this.txtWorkspace.ReadOnly = true;
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.Controls.Add(this.btnSaveDict);
            this.ultraGroupBox2.Controls.Add(this.btnSaveSelected);
            this.ultraGroupBox2.Controls.Add(this.grdDictEntries);
            resources.ApplyResources(this.ultraGroupBox2, "ultraGroupBox2");
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.SupportThemes = false;
            // 
            // btnSaveDict
            // 
            resources.ApplyResources(this.btnSaveDict, "btnSaveDict");
            this.btnSaveDict.Name = "btnSaveDict";
            this.btnSaveDict.Click += new System.EventHandler(this.btnSaveDict_Click);
            // 
            // btnSaveSelected
            // 
            resources.ApplyResources(this.btnSaveSelected, "btnSaveSelected");
            this.btnSaveSelected.Name = "btnSaveSelected";
            this.btnSaveSelected.Click += new System.EventHandler(this.btnSaveSelected_Click);
            // 
            // grdDictEntries
            // 
            this.grdDictEntries.DataSource = this.dsDictEntries;
            appearance6.BackColor = System.Drawing.SystemColors.Window;
            appearance6.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.grdDictEntries.DisplayLayout.Appearance = appearance6;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Width = 54;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Width = 111;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn3.Width = 104;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridColumn4.Hidden = true;
            ultraGridColumn5.Header.VisiblePosition = 4;
            ultraGridColumn5.Hidden = true;
            ultraGridColumn6.Header.VisiblePosition = 5;
            ultraGridColumn6.Hidden = true;
            ultraGridColumn7.Header.VisiblePosition = 6;
            ultraGridColumn7.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            ultraGridColumn7.Width = 108;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6,
            ultraGridColumn7});
            resources.ApplyResources(ultraGridBand1, "ultraGridBand1");
            this.grdDictEntries.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.grdDictEntries.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdDictEntries.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance1.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance1.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance1.BorderColor = System.Drawing.SystemColors.Window;
            this.grdDictEntries.DisplayLayout.GroupByBox.Appearance = appearance1;
            appearance2.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdDictEntries.DisplayLayout.GroupByBox.BandLabelAppearance = appearance2;
            this.grdDictEntries.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdDictEntries.DisplayLayout.GroupByBox.Hidden = true;
            this.grdDictEntries.DisplayLayout.GroupByBox.Prompt = resources.GetString("grdDictEntries.DisplayLayout.GroupByBox.Prompt");
            appearance3.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance3.BackColor2 = System.Drawing.SystemColors.Control;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdDictEntries.DisplayLayout.GroupByBox.PromptAppearance = appearance3;
            this.grdDictEntries.DisplayLayout.MaxColScrollRegions = 1;
            this.grdDictEntries.DisplayLayout.MaxRowScrollRegions = 1;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            appearance7.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grdDictEntries.DisplayLayout.Override.ActiveCellAppearance = appearance7;
            appearance8.BackColor = System.Drawing.SystemColors.Highlight;
            appearance8.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.grdDictEntries.DisplayLayout.Override.ActiveRowAppearance = appearance8;
            this.grdDictEntries.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.TemplateOnTop;
            this.grdDictEntries.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            this.grdDictEntries.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            this.grdDictEntries.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.grdDictEntries.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance9.BackColor = System.Drawing.SystemColors.Window;
            this.grdDictEntries.DisplayLayout.Override.CardAreaAppearance = appearance9;
            appearance10.BorderColor = System.Drawing.Color.Silver;
            appearance10.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.grdDictEntries.DisplayLayout.Override.CellAppearance = appearance10;
            this.grdDictEntries.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.grdDictEntries.DisplayLayout.Override.CellPadding = 0;
            appearance11.BackColor = System.Drawing.SystemColors.Control;
            appearance11.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance11.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance11.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance11.BorderColor = System.Drawing.SystemColors.Window;
            this.grdDictEntries.DisplayLayout.Override.GroupByRowAppearance = appearance11;
            appearance12.TextHAlign = Infragistics.Win.HAlign.Left;
            this.grdDictEntries.DisplayLayout.Override.HeaderAppearance = appearance12;
            this.grdDictEntries.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.grdDictEntries.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.XPThemed;
            appearance13.BackColor = System.Drawing.SystemColors.Window;
            appearance13.BorderColor = System.Drawing.Color.Silver;
            this.grdDictEntries.DisplayLayout.Override.RowAppearance = appearance13;
            this.grdDictEntries.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance14.BackColor = System.Drawing.SystemColors.ControlLight;
            this.grdDictEntries.DisplayLayout.Override.TemplateAddRowAppearance = appearance14;
            this.grdDictEntries.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grdDictEntries.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.grdDictEntries.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.Vertical;
            resources.ApplyResources(this.grdDictEntries, "grdDictEntries");
            this.grdDictEntries.Name = "grdDictEntries";
            this.grdDictEntries.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdDictEntries_InitializeLayout);
            // 
            // dsDictEntries
            // 
            ultraDataColumn1.DataType = typeof(bool);
            ultraDataColumn1.DefaultValue = true;
            ultraDataColumn4.DataType = typeof(int);
            ultraDataColumn4.DefaultValue = 0;
            ultraDataColumn5.DataType = typeof(bool);
            ultraDataColumn7.DataType = typeof(int);
            ultraDataColumn7.DefaultValue = 0;
            this.dsDictEntries.Band.Columns.AddRange(new object[] {
            ultraDataColumn1,
            ultraDataColumn2,
            ultraDataColumn3,
            ultraDataColumn4,
            ultraDataColumn5,
            ultraDataColumn6,
            ultraDataColumn7});
            this.dsDictEntries.Band.Key = "DictionaryEntries";
            this.dsDictEntries.CellDataRequested += new Infragistics.Win.UltraWinDataSource.CellDataRequestedEventHandler(this.dsDictEntries_CellDataRequested);
            this.dsDictEntries.CellDataUpdated += new Infragistics.Win.UltraWinDataSource.CellDataUpdatedEventHandler(this.dsDictEntries_CellDataUpdated);
            // 
            // ultraGroupBox3
            // 
            this.ultraGroupBox3.Controls.Add(this.cbxTables);
            this.ultraGroupBox3.Controls.Add(this.lblTable);
            this.ultraGroupBox3.Controls.Add(this.btnSave);
            this.ultraGroupBox3.Controls.Add(this.btnLoad);
            this.ultraGroupBox3.Controls.Add(this.btnApply);
            this.ultraGroupBox3.Controls.Add(this.ultraGrid2);
            this.ultraGroupBox3.Controls.Add(this.btnAdd);
            this.ultraGroupBox3.Controls.Add(this.cbxFields);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel4);
            this.ultraGroupBox3.Controls.Add(this.btnApplyWorkspace);
            this.ultraGroupBox3.Controls.Add(this.txtApplyWorkspace);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel3);
            resources.ApplyResources(this.ultraGroupBox3, "ultraGroupBox3");
            this.ultraGroupBox3.Name = "ultraGroupBox3";
            this.ultraGroupBox3.SupportThemes = false;
            // 
            // cbxTables
            // 
            this.cbxTables.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbxTables, "cbxTables");
            this.cbxTables.Name = "cbxTables";
            this.cbxTables.SelectedIndexChanged += new System.EventHandler(this.cbxTables_SelectedIndexChanged);
            // 
            // lblTable
            // 
            resources.ApplyResources(this.lblTable, "lblTable");
            this.lblTable.Name = "lblTable";
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnLoad
            // 
            resources.ApplyResources(this.btnLoad, "btnLoad");
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // ultraGrid2
            // 
            this.ultraGrid2.DataSource = this.dsApplyTable;
            appearance15.BackColor = System.Drawing.SystemColors.Window;
            appearance15.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ultraGrid2.DisplayLayout.Appearance = appearance15;
            ultraGridColumn14.Header.VisiblePosition = 0;
            ultraGridColumn14.Width = 171;
            ultraGridColumn15.Header.VisiblePosition = 1;
            ultraGridColumn15.Width = 171;
            ultraGridColumn16.Header.VisiblePosition = 2;
            ultraGridColumn16.Hidden = true;
            ultraGridBand2.Columns.AddRange(new object[] {
            ultraGridColumn14,
            ultraGridColumn15,
            ultraGridColumn16});
            resources.ApplyResources(ultraGridBand2, "ultraGridBand2");
            this.ultraGrid2.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
            this.ultraGrid2.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraGrid2.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance16.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance16.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance16.BorderColor = System.Drawing.SystemColors.Window;
            this.ultraGrid2.DisplayLayout.GroupByBox.Appearance = appearance16;
            appearance17.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ultraGrid2.DisplayLayout.GroupByBox.BandLabelAppearance = appearance17;
            this.ultraGrid2.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraGrid2.DisplayLayout.GroupByBox.Hidden = true;
            this.ultraGrid2.DisplayLayout.GroupByBox.Prompt = resources.GetString("ultraGrid2.DisplayLayout.GroupByBox.Prompt");
            appearance18.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance18.BackColor2 = System.Drawing.SystemColors.Control;
            appearance18.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance18.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ultraGrid2.DisplayLayout.GroupByBox.PromptAppearance = appearance18;
            this.ultraGrid2.DisplayLayout.MaxColScrollRegions = 1;
            this.ultraGrid2.DisplayLayout.MaxRowScrollRegions = 1;
            appearance19.BackColor = System.Drawing.SystemColors.Window;
            appearance19.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ultraGrid2.DisplayLayout.Override.ActiveCellAppearance = appearance19;
            appearance20.BackColor = System.Drawing.SystemColors.Highlight;
            appearance20.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ultraGrid2.DisplayLayout.Override.ActiveRowAppearance = appearance20;
            this.ultraGrid2.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            this.ultraGrid2.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid2.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid2.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ultraGrid2.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance21.BackColor = System.Drawing.SystemColors.Window;
            this.ultraGrid2.DisplayLayout.Override.CardAreaAppearance = appearance21;
            appearance22.BorderColor = System.Drawing.Color.Silver;
            appearance22.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ultraGrid2.DisplayLayout.Override.CellAppearance = appearance22;
            this.ultraGrid2.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.ultraGrid2.DisplayLayout.Override.CellPadding = 0;
            this.ultraGrid2.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            appearance23.BackColor = System.Drawing.SystemColors.Control;
            appearance23.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance23.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance23.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance23.BorderColor = System.Drawing.SystemColors.Window;
            this.ultraGrid2.DisplayLayout.Override.GroupByRowAppearance = appearance23;
            appearance24.TextHAlign = Infragistics.Win.HAlign.Left;
            this.ultraGrid2.DisplayLayout.Override.HeaderAppearance = appearance24;
            this.ultraGrid2.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ultraGrid2.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.XPThemed;
            appearance25.BackColor = System.Drawing.SystemColors.Window;
            appearance25.BorderColor = System.Drawing.Color.Silver;
            this.ultraGrid2.DisplayLayout.Override.RowAppearance = appearance25;
            this.ultraGrid2.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid2.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ultraGrid2.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ultraGrid2.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ultraGrid2.DisplayLayout.Override.TemplateAddRowAppearance = appearance4;
            this.ultraGrid2.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ultraGrid2.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ultraGrid2.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.ultraGrid2.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.ultraGrid2.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.Vertical;
            resources.ApplyResources(this.ultraGrid2, "ultraGrid2");
            this.ultraGrid2.Name = "ultraGrid2";
            // 
            // dsApplyTable
            // 
            this.dsApplyTable.Band.Columns.AddRange(new object[] {
            ultraDataColumn14,
            ultraDataColumn15,
            ultraDataColumn16});
            this.dsApplyTable.Band.Key = "Tables";
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // cbxFields
            // 
            this.cbxFields.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbxFields, "cbxFields");
            this.cbxFields.Name = "cbxFields";
            // 
            // ultraLabel4
            // 
            resources.ApplyResources(this.ultraLabel4, "ultraLabel4");
            this.ultraLabel4.Name = "ultraLabel4";
            // 
            // btnApplyWorkspace
            // 
            resources.ApplyResources(this.btnApplyWorkspace, "btnApplyWorkspace");
            this.btnApplyWorkspace.Name = "btnApplyWorkspace";
            this.btnApplyWorkspace.Click += new System.EventHandler(this.btnApplyWorkspace_Click);
            // 
            // txtApplyWorkspace
            // 
            resources.ApplyResources(this.txtApplyWorkspace, "txtApplyWorkspace");
            this.txtApplyWorkspace.Name = "txtApplyWorkspace";
            this.txtApplyWorkspace.ReadOnly = true;
            // 
            // ultraLabel3
            // 
            resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
            this.ultraLabel3.Name = "ultraLabel3";
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // ReplacementDictionaryForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.ultraGroupBox3);
            this.Controls.Add(this.ultraGroupBox2);
            this.Controls.Add(this.ultraGroupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ReplacementDictionaryForm";
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ultraGroupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtWorkspace)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdDictEntries)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsDictEntries)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).EndInit();
            this.ultraGroupBox3.ResumeLayout(false);
            this.ultraGroupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsApplyTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtApplyWorkspace)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Does nothing. The grid shows the values written into dsDictEntries rows by
        /// cbxDictList_SelectedIndexChanged and by user edits.
        /// </summary>
        private void dsDictEntries_CellDataRequested(object sender, CellDataRequestedEventArgs e)
        {
        }

        /// <summary>
        /// Tracks unsaved changes. An edit to any column other than Select marks the row and the
        /// whole dictionary dirty. Ticking Select only chooses rows for Apply and save-selected, so
        /// it triggers no save prompt.
        /// </summary>
        private void dsDictEntries_CellDataUpdated(object sender, CellDataUpdatedEventArgs e)
        {
            // The comparison uses the column key, so renaming the Select column in the data source
            // would make checkbox clicks mark the dictionary dirty.
            if (e.Column.Key != "Select")
            {
                e.Row["IsDirty"] = true;
                m_currentDictionaryDirty = true;
            }
        }

        /// <summary>
        /// Attaches a value list to the Type column so users pick a labelled match type instead of
        /// typing an int. The stored ints 0 to 3 are later cast straight to
        /// pltsRegularExpressionMatchType, so they must equal that enum's values.
        /// </summary>
        private void grdDictEntries_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // The Exists guard means a repeated layout pass reuses the list and does not add a
            // second one under the same key.
            if (!e.Layout.ValueLists.Exists("TypeValues"))
            {
                Infragistics.Win.ValueList typeValues = e.Layout.ValueLists.Add("TypeValues");
                typeValues.ValueListItems.Add(0, Properties.Resources.PartialWordCaseSensitive);
                typeValues.ValueListItems.Add(1, Properties.Resources.WholeWordCaseSensitive);
                typeValues.ValueListItems.Add(2, Properties.Resources.PartialWordCaseInsensitive);
                typeValues.ValueListItems.Add(3, Properties.Resources.WholeWordCaseInsensitive);
            }
            // Runs on every layout pass, so the column stays bound even when the list already
            // existed.
            e.Layout.Bands[0].Columns["Type"].ValueList = e.Layout.ValueLists["TypeValues"];
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Returns the names of the two dictionary tables that are absent from the workspace; an
        /// empty array means both exist. A null argument, for example when the `as
        /// IFeatureWorkspace` cast at the call site fails, returns both names. Example: a workspace
        /// holding only pltsDictionaryNames yields ["pltsDictionaryEntries"].
        /// </summary>
        private string[] IsWorkspaceValid(IFeatureWorkspace ipWorkspace)
        {
            List<string> missingTables = new List<string>() { "pltsDictionaryNames", "pltsDictionaryEntries" };
            if (ipWorkspace == null)
            {
                return missingTables.ToArray();
            }
            ESRI.Production.Aeronautical.Engine.Utilities.IAeroUtilities ipAeroUtilities = new ESRI.Production.Aeronautical.Engine.Utilities.AeroUtilitiesClass();
            // Removes every required name that Workspace_TableExists reports as present, leaving
            // only the missing ones.
            missingTables.RemoveAll(tableName => ipAeroUtilities.Workspace_TableExists(ipWorkspace, tableName));
            return missingTables.ToArray();
        }

        /// <summary>
        /// Lets the user pick a geodatabase holding dictionaries and loads it into a new manager. A
        /// selection that is not an IGxDatabase2 is ignored with no message. Current state is
        /// replaced only after the table check and dictionaryManager.Load both succeed; when Load
        /// returns false nothing changes and nothing is shown.
        /// </summary>
        private void btnOpenWorkspace_Click(object sender, EventArgs e)
        {
            try
            {
                IGxDialog dialog = new GxDialogClass();
                dialog.Title = Properties.Resources.SelectWorkspace;
                dialog.AllowMultiSelect = false;
                dialog.ObjectFilter = (IGxObjectFilter)new GxFilterWorkspacesClass();
                IEnumGxObject selection;
                if (dialog.DoModalOpen(this.Handle.ToInt32(), out selection))
                {
                    IGxObject selectedObject = selection.Next();
                    if (selectedObject is IGxDatabase2)
                    {
                        ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing.PLTSDictionaryManager dictionaryManager = new ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing.PLTSDictionaryManager();
                        IGxDatabase2 database = (IGxDatabase2)selectedObject;
                        string[] missingTables = IsWorkspaceValid(database.Workspace as IFeatureWorkspace);
                        if (missingTables.Length != 0)
                        {
                            // Builds the list of missing table names. Example: both tables missing
                            // gives "pltsDictionaryNames, pltsDictionaryEntries" in the message.
                            string missingNames = missingTables.Length > 1 ? string.Join(", ", missingTables) : missingTables[0];
                            MessageBox.Show(string.Format("Missing {0} tables from the selected database.", missingNames), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }
                        if (dictionaryManager.Load(database.Workspace))
                        {
                            // Set only after both dictionary tables are found and loaded. A failed
                            // check or load leaves the previous workspace current.
                            m_workspace = database.Workspace;
                            // An empty txtWorkspace means any dirty dictionary was built in memory
                            // by btnOptions_Click before a workspace existed, so the user is
                            // offered to carry it into the newly loaded workspace.
                            if (m_currentDictionaryDirty && txtWorkspace.Text == "")
                            {
                                DialogResult result = MessageBox.Show(Properties.Resources.SaveDictionary, Properties.Resources.SaveNewDictionary, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                if (result == DialogResult.Yes)
                                {
                                    // Writes the grid rows into the old manager's dictionary
                                    // first. The dictionary object fetched next from that manager
                                    // then holds the edits when it is added to the new manager.
                                    SaveDirtyDictionary(cbxDictList.Text);
                                    // m_dictionaryManager is still the old manager here; it is
                                    // replaced a few lines below.
                                    ESRI.Production.Aeronautical.Engine.Interfaces.IPLTSDictionary dictionary = m_dictionaryManager.GetDictionary(cbxDictList.Text);
                                    dictionaryManager.AddDictionary(dictionary);
                                    m_currentDictionaryDirty = false;
                                }
                                else
                                {
                                    // Declining only clears the flag. The in-memory dictionary is
                                    // dropped when the old manager is replaced.
                                    m_currentDictionaryDirty = false;
                                }
                            }
                            // From here on, saves and selections work against the newly loaded
                            // manager.
                            m_dictionaryManager = dictionaryManager;
                            cbxDictList.Items.Clear();
                            txtWorkspace.Text = GetWorkspacePathName(m_workspace);
                            btnSaveSelected.Enabled = true;
                            // Sorting is switched on before the names are added, so Items[0] below
                            // is the alphabetically first dictionary.
                            cbxDictList.Sorted = true;
                            foreach (string key in dictionaryManager.Keys)
                            {
                                cbxDictList.Items.Add(dictionaryManager.GetDictionary(key).Name);
                            }
                            if (cbxDictList.Items.Count > 0)
                            {
                                // Setting Text on this drop-down list selects the matching item,
                                // which raises SelectedIndexChanged and fills the grid with that
                                // dictionary.
                                cbxDictList.Text = (string)cbxDictList.Items[0];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Produces a display name for a workspace. When connection properties exist it returns
        /// "Version (Server)"; for example Version "v1" and Server "srv" give "v1 (srv)". If either
        /// property lookup throws, it falls back to Instance. With no property set it returns
        /// PathName. Any failure in the outer block is reported and "" is returned.
        /// </summary>
        private string GetWorkspacePathName(IWorkspace ipWorkspace)
        {
            string pathName = "";
            try
            {
                ESRI.ArcGIS.esriSystem.IPropertySet connectionProperties = ipWorkspace.ConnectionProperties;
                if (connectionProperties != null)
                {
                    try
                    {
                        pathName = connectionProperties.GetProperty("Version").ToString() + " (" + connectionProperties.GetProperty("Server").ToString() + ")";
                    }
                    catch (Exception)
                    {
                        // This fallback can throw as well. The outer catch then reports it and
                        // pathName stays "".
                        pathName = connectionProperties.GetProperty("Instance").ToString();
                    }
                }
                else
                {
                    pathName = ipWorkspace.PathName;
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return pathName;
        }

        /// <summary>
        /// Shows the dictionary named in cbxDictList. Its entries are copied into dsDictEntries in
        /// the order of the dictionary's key collection. Nothing happens while no manager exists.
        /// </summary>
        private void cbxDictList_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_dictionaryManager != null)
                {
                    int rowIndex = 0;
                    ESRI.Production.Aeronautical.Engine.Interfaces.IPLTSDictionary dictionary = m_dictionaryManager.GetDictionary(cbxDictList.Text);
                    System.Collections.ICollection keys = dictionary.Keys;
                    // An empty dictionary has no rows to overwrite, so the grid rows from the
                    // previous dictionary are deleted explicitly.
                    if (keys.Count == 0)
                    {
                        ClearDictionaryGrid();
                    }
                    grdDictEntries.Enabled = true;
                    foreach (string key in keys)
                    {
                        // Resizes the data source to the entry count; later passes repeat it with
                        // the same value. Example: switching from a 5-entry dictionary to a
                        // 3-entry one trims the rows to 3 and overwrites rows 0 to 2.
                        dsDictEntries.Rows.SetCount(dictionary.EntryCount);
                        UltraDataRow row = dsDictEntries.Rows[rowIndex];
                        row["Search Text"] = dictionary.GetEntry(key).SearchText;
                        row["Replacement Text"] = dictionary.GetEntry(key).ReplacementText;
                        row["ObjectID"] = dictionary.GetEntry(key).OID;
                        row["IsDirty"] = dictionary.GetEntry(key).DirtyState;
                        // KeySave keeps the search text as loaded, separate from Search Text,
                        // which the user may edit.
                        row["KeySave"] = dictionary.GetEntry(key).SearchText;
                        // The enum is stored as its int so it matches the int Type column and the
                        // TypeValues list.
                        row["Type"] = (int)dictionary.GetEntry(key).MatchType;
                        // Every loaded entry starts selected for Apply and save-selected.
                        row["Select"] = true;
                        rowIndex++;
                    }
                    // These are enabled even for an empty dictionary, so delete and save still
                    // work on it.
                    btnOptionsExport.Enabled = true;
                    btnOptionsDelete.Enabled = true;
                    btnApply.Enabled = true;
                    btnSaveDict.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Runs when the user opens the dictionary drop-down, before a new choice is made.
        /// cbxDictList.Text still names the dictionary shown in the grid, so a dirty one can be
        /// saved under its own name.
        /// </summary>
        private void cbxDictList_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_dictionaryManager != null)
                {
                    ESRI.ArcGIS.Framework.IMouseCursor mouseCursor = new ESRI.ArcGIS.Framework.MouseCursorClass();
                    if (m_currentDictionaryDirty)
                    {
                        DialogResult result = MessageBox.Show(string.Format(Properties.Resources.SaveChangesInDictionary, Environment.NewLine), Properties.Resources.SaveNewDictionary, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (result == DialogResult.No)
                        {
                            // Discarding clears the flag and reopens the drop-down so the user can
                            // go on to pick another dictionary.
                            m_currentDictionaryDirty = false;
                            cbxDictList.DroppedDown = true;
                        }
                        else
                        {
                            mouseCursor.SetCursor(2);
                            // The flag is cleared before saving. Exceptions inside
                            // SaveDirtyDictionary are reported there and do not stop the manager
                            // save that follows.
                            m_currentDictionaryDirty = false;
                            SaveDirtyDictionary(cbxDictList.Text);
                            // Saves every dictionary in the manager, not only the current one, to
                            // the dictionary workspace.
                            m_dictionaryManager.Save(m_workspace);
                            mouseCursor.SetCursor(0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Lets the user pick the geodatabase to edit and fills cbxTables with its tables. The
        /// table list and all pairs in dsApplyTable are cleared before the dialog opens, so a
        /// cancelled dialog still leaves them empty.
        /// </summary>
        private void btnApplyWorkspace_Click(object sender, EventArgs e)
        {
            try
            {
                IGxDialog dialog = new GxDialogClass();
                GxFilterContainersClass containerFilter = new GxFilterContainersClass();
                IGxObjectFilterCollection filterCollection = (IGxObjectFilterCollection)dialog;
                filterCollection.AddFilter((IGxObjectFilter)containerFilter, true);
                IEnumGxObject selection;
                cbxTables.Items.Clear();
                dsApplyTable.Rows.Clear();
                dialog.Title = Properties.Resources.SelectWorkspace;
                dialog.AllowMultiSelect = false;
                // A cancelled dialog or a null selection ends the handler with the lists already
                // cleared.
                if (!dialog.DoModalOpen(this.Handle.ToInt32(), out selection) || selection == null)
                {
                    return;
                }
                IGxObject selectedObject = selection.Next();
                if (selectedObject is IGxDatabase2)
                {
                    IGxDatabase2 database = (IGxDatabase2)selectedObject;
                    // Connect is called first so IsConnected can be checked before the workspace
                    // is used.
                    database.Connect();
                    if (!database.IsConnected)
                    {
                        MessageBox.Show(Properties.Resources.ErrorConnectingDB);
                        return;
                    }
                    // The target workspace must also contain both dictionary tables, or the pairs
                    // are not offered.
                    string[] missingTables = IsWorkspaceValid(database.Workspace as IFeatureWorkspace);
                    if (missingTables.Length != 0)
                    {
                        string missingNames = missingTables.Length > 1 ? string.Join(", ", missingTables) : missingTables[0];
                        MessageBox.Show(string.Format("Missing {0} tables from the selected database.", missingNames), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    // Set only after the connection and table checks pass.
                    // cbxTables_SelectedIndexChanged and btnApply_Click read it.
                    m_currentApplyWorkspace = database.Workspace;
                    txtApplyWorkspace.Text = GetWorkspacePathName(m_currentApplyWorkspace);
                    btnLoad.Enabled = true;
                    // Walks every top-level dataset. Feature datasets are opened one level deep,
                    // so tables and feature classes inside them are listed alongside top-level
                    // tables.
                    IEnumDataset datasets = m_currentApplyWorkspace.get_Datasets(esriDatasetType.esriDTAny);
                    IDataset dataset = datasets.Next();
                    cbxTables.Sorted = true;
                    cbxFields.Sorted = true;
                    while (dataset != null)
                    {
                        if (dataset.Type == esriDatasetType.esriDTFeatureDataset)
                        {
                            IEnumDataset subsets = dataset.Subsets;
                            IDataset subset = subsets.Next();
                            while (subset != null)
                            {
                                // Feature classes implement ITable in ArcObjects, so they pass
                                // this test and appear in the list.
                                if (subset is ITable)
                                {
                                    cbxTables.Items.Add(ESRI.Production.Aeronautical.Engine.Utilities.WorkspaceUtilities.GetDatasetLessUser(subset));
                                }
                                subset = subsets.Next();
                            }
                        }
                        else if (dataset is ITable)
                        {
                            cbxTables.Items.Add(ESRI.Production.Aeronautical.Engine.Utilities.WorkspaceUtilities.GetDatasetLessUser(dataset));
                        }
                        dataset = datasets.Next();
                    }
                    // Selecting the first name raises cbxTables_SelectedIndexChanged, which fills
                    // the field list. With no tables, Items[0] throws and the outer catch reports
                    // it.
                    cbxTables.Text = (string)cbxTables.Items[0];
                }
                else
                {
                    // A null selection returns silently. Any other object that is not a
                    // geodatabase gets the invalid-object message.
                    if (selectedObject == null)
                    {
                        return;
                    }
                    MessageBox.Show(Properties.Resources.InvalidObjectSelected);
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Fills cbxFields with the string fields of the chosen table. Only esriFieldTypeString
        /// fields are offered as replacement targets.
        /// </summary>
        private void cbxTables_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                cbxFields.Items.Clear();
                IFeatureWorkspace featureWorkspace = (IFeatureWorkspace)m_currentApplyWorkspace;
                // Opens the table by the name shown in the list, so the names listed in
                // btnApplyWorkspace_Click must be ones OpenTable accepts in the apply workspace.
                ITable table = featureWorkspace.OpenTable((string)cbxTables.SelectedItem);
                for (int fieldIndex = 0; fieldIndex < table.Fields.FieldCount; fieldIndex++)
                {
                    if (table.Fields.get_Field(fieldIndex).Type == esriFieldType.esriFieldTypeString)
                    {
                        cbxFields.Items.Add(table.Fields.get_Field(fieldIndex).Name);
                    }
                }
                // Selects the first string field. A table with none makes Items[0] throw; the
                // catch reports it and cbxFields stays empty.
                cbxFields.Text = (string)cbxFields.Items[0];
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Appends the chosen table and field as a new pair. Duplicates are not checked, so adding
        /// the same pair twice makes Apply run the dictionary on that field twice.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                if (cbxTables.Text == "")
                {
                    return;
                }
                // UltraDataSource rows are grown by count. Example: 2 pairs become 3, and index 2
                // receives the new values.
                dsApplyTable.Rows.SetCount(dsApplyTable.Rows.Count + 1);
                UltraDataRow row = dsApplyTable.Rows[dsApplyTable.Rows.Count - 1];
                row["Table"] = (string)cbxTables.SelectedItem;
                row["Field"] = (string)cbxFields.SelectedItem;
                // The apply workspace's display name is stored in the hidden WorkspacePath column.
                row["WorkspacePath"] = txtApplyWorkspace.Text;
                btnSave.Enabled = true;
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Saves the pairs to a table with OBJECTID, TableName and FieldName fields in a
        /// geodatabase the user picks. Any exception from CreateTable is taken to mean the table
        /// exists. After confirmation that table's schema is checked and its rows are deleted
        /// before the pairs are written.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (dsApplyTable.Rows.Count > 0)
                {
                    IGxDialog dialog = new GxDialogClass();
                    GxFilterTablesClass tableFilter = new GxFilterTablesClass();
                    IWorkspaceEdit workspaceEdit;
                    IFeatureWorkspace featureWorkspace;
                    ITable table;
                    IField tableNameField = new FieldClass();
                    IField fieldNameField = new FieldClass();
                    IField objectIdField = new FieldClass();
                    IFields fields = new FieldsClass();
                    IFieldEdit objectIdFieldEdit = (IFieldEdit)objectIdField;
                    IFieldEdit tableNameFieldEdit = (IFieldEdit)tableNameField;
                    IFieldEdit fieldNameFieldEdit = (IFieldEdit)fieldNameField;
                    IFieldsEdit fieldsEdit = (IFieldsEdit)fields;
                    ESRI.ArcGIS.Framework.IMouseCursor mouseCursor = new ESRI.ArcGIS.Framework.MouseCursorClass();
                    IQueryFilter queryFilter = new QueryFilterClass();
                    queryFilter.WhereClause = "";
                    IGxObjectFilterCollection filterCollection = (IGxObjectFilterCollection)dialog;
                    filterCollection.AddFilter((IGxObjectFilter)tableFilter, false);
                    dialog.Title = Properties.Resources.SaveTable;
                    // Cancelling the save dialog returns before the cursor is changed.
                    if (!dialog.DoModalSave(this.Handle.ToInt32()))
                    {
                        return;
                    }
                    IGxObject location = dialog.FinalLocation;
                    string tableName = dialog.Name;
                    mouseCursor.SetCursor(2);
                    if (location is IGxDatabase2)
                    {
                        IGxDatabase2 database = (IGxDatabase2)location;
                        database.Connect();
                        if (!database.IsConnected)
                        {
                            mouseCursor.SetCursor(0);
                            MessageBox.Show(Properties.Resources.ErrorConnectingDB);
                            return;
                        }
                        // The workspace must support IFeatureWorkspace and IWorkspaceEdit; a
                        // failed cast is reported by the outer catch.
                        featureWorkspace = (IFeatureWorkspace)database.Workspace;
                        workspaceEdit = (IWorkspaceEdit)featureWorkspace;
                        objectIdFieldEdit.Name = "OBJECTID";
                        objectIdFieldEdit.Type = esriFieldType.esriFieldTypeOID;
                        tableNameFieldEdit.Name = "TableName";
                        tableNameFieldEdit.Type = esriFieldType.esriFieldTypeString;
                        // TableName and FieldName are 100 characters wide, so longer names may not
                        // fit when stored.
                        tableNameFieldEdit.Length = 100;
                        fieldNameFieldEdit.Name = "FieldName";
                        fieldNameFieldEdit.Type = esriFieldType.esriFieldTypeString;
                        fieldNameFieldEdit.Length = 100;
                        fieldsEdit.AddField(objectIdField);
                        fieldsEdit.AddField(tableNameField);
                        fieldsEdit.AddField(fieldNameField);
                        try
                        {
                            // dialog.Name is the table name typed by the user, the same value held
                            // in tableName.
                            featureWorkspace.CreateTable(dialog.Name, fields, null, null, null);
                        }
                        catch
                        {
                            mouseCursor.SetCursor(0);
                            DialogResult result = MessageBox.Show(Properties.Resources.TargetTableAlreadyExistsDoYouWishToOverwriteIt, Properties.Resources.OverwriteTable, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (result == DialogResult.Yes)
                            {
                                mouseCursor.SetCursor(2);
                                table = featureWorkspace.OpenTable(tableName);
                                // Refuses to overwrite a table that lacks any of the three
                                // expected fields.
                                if (table.Fields.FindField("OBJECTID") == -1 || table.Fields.FindField("TableName") == -1 || table.Fields.FindField("FieldName") == -1)
                                {
                                    mouseCursor.SetCursor(0);
                                    MessageBox.Show(Properties.Resources.SchemaTargetIncorrect, Properties.Resources.SchemaError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    return;
                                }
                                mouseCursor.SetCursor(2);
                                workspaceEdit.StartEditing(false);
                                workspaceEdit.StartEditOperation();
                                // The empty where clause in queryFilter matches all rows, so the
                                // existing table is emptied in its own edit session before the new
                                // rows are added.
                                table.DeleteSearchedRows(queryFilter);
                                workspaceEdit.StopEditOperation();
                                workspaceEdit.StopEditing(true);
                            }
                            else
                            {
                                return;
                            }
                        }
                        // The write uses a separate edit session that is saved at
                        // StopEditing(true) once all rows are stored.
                        workspaceEdit.StartEditing(false);
                        workspaceEdit.StartEditOperation();
                        table = featureWorkspace.OpenTable(tableName);
                        for (int rowIndex = 0; rowIndex < dsApplyTable.Rows.Count; rowIndex++)
                        {
                            UltraDataRow dataRow = dsApplyTable.Rows[rowIndex];
                            // Pairs with an empty table or field are skipped. Example: 3 pairs
                            // with one blank Field write 2 rows.
                            if (!string.IsNullOrEmpty(dataRow["Table"].ToString()) && !string.IsNullOrEmpty(dataRow["Field"].ToString()))
                            {
                                IRow newRow = table.CreateRow();
                                newRow.set_Value(newRow.Fields.FindField("TableName"), dataRow["Table"]);
                                newRow.set_Value(newRow.Fields.FindField("FieldName"), dataRow["Field"]);
                                newRow.Store();
                            }
                        }
                        workspaceEdit.StopEditOperation();
                        workspaceEdit.StopEditing(true);
                        mouseCursor.SetCursor(0);
                        MessageBox.Show(Properties.Resources.SaveComplete);
                        // Disconnect is reached only on the success path.
                        database.Disconnect();
                    }
                    else
                    {
                        MessageBox.Show(Properties.Resources.SaveTableInGeoDatabase);
                    }
                }
                else
                {
                    MessageBox.Show(Properties.Resources.NoTableFieldCombinations);
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Appends pairs read from a table the user picks. Existing pairs are kept, so loading the
        /// same table twice doubles them.
        /// </summary>
        private void btnLoad_Click(object sender, EventArgs e)
        {
            try
            {
                IQueryFilter queryFilter = new QueryFilterClass();
                queryFilter.WhereClause = "";
                ITable table = ESRI.Production.Desktop.DesktopUtilities.BrowseForTable(this.Handle, "");
                if (table == null)
                {
                    return;
                }
                List<string> missingFields = new List<string>();
                int tableNameIndex = table.Fields.FindField("TableName");
                int fieldNameIndex = table.Fields.FindField("FieldName");
                // Both fields are checked before anything is read, and all missing names are
                // reported together.
                if (tableNameIndex < 0)
                {
                    missingFields.Add("TableName");
                }
                if (fieldNameIndex < 0)
                {
                    missingFields.Add("FieldName");
                }
                if (missingFields.Count > 0)
                {
                    string message = string.Format("Selected table cannot be Loaded. Following field(s) are missing {0}", string.Join(", ", missingFields.ToArray()));
                    MessageBox.Show(message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                // The empty where clause returns every row of the chosen table.
                ICursor cursor = table.Search(queryFilter, false);
                IRow row = cursor.NextRow();
                while (row != null)
                {
                    dsApplyTable.Rows.SetCount(dsApplyTable.Rows.Count + 1);
                    UltraDataRow dataRow = dsApplyTable.Rows[dsApplyTable.Rows.Count - 1];
                    // GetValue is given "" as its fallback, so such rows become blank pairs, which
                    // btnSave_Click later skips. WorkspacePath is left unset for loaded pairs.
                    dataRow["Table"] = ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables.SummaryTableUtilities.GetValue<string>(row, tableNameIndex, "");
                    dataRow["Field"] = ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables.SummaryTableUtilities.GetValue<string>(row, fieldNameIndex, "");
                    row = cursor.NextRow();
                }
                // Releases the COM cursor once reading is done, without waiting for garbage
                // collection.
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(cursor);
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Saves every dictionary in the manager to the dictionary workspace, first copying the
        /// grid into the shown dictionary if it has unsaved edits. Without a dictionary workspace
        /// it only warns, which covers dictionaries built in memory before any workspace was
        /// opened.
        /// </summary>
        private void btnSaveDict_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_workspace != null)
                {
                    ESRI.ArcGIS.Framework.IMouseCursor mouseCursor = new ESRI.ArcGIS.Framework.MouseCursorClass();
                    if (m_currentDictionaryDirty)
                    {
                        // SaveDirtyDictionary must run before Save, or the grid edits would not
                        // reach the manager.
                        SaveDirtyDictionary(cbxDictList.Text);
                        m_currentDictionaryDirty = false;
                    }
                    mouseCursor.SetCursor(2);
                    m_dictionaryManager.Save(m_workspace);
                    mouseCursor.SetCursor(0);
                    MessageBox.Show(Properties.Resources.SaveComplete);
                }
                else
                {
                    MessageBox.Show(Properties.Resources.SelectWorkspaceBeforeSavingDictionary, Properties.Resources.MissingWorkspace, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Handles a click on the drop-down button itself. It asks for a name and adds a new empty
        /// dictionary. A null InputResponse means the name form was dismissed, and nothing is
        /// created.
        /// </summary>
        private void btnOptions_Click(object sender, EventArgs e)
        {
            try
            {
                ESRI.Production.Aeronautical.Engine.Interfaces.IPLTSDictionary dictionary = new ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing.PLTSDictionary();
                NewDictionaryForm newDictionaryForm = new NewDictionaryForm();
                newDictionaryForm.Icon = Icon;
                newDictionaryForm.ShowDialog();
                if (newDictionaryForm.InputResponse == null)
                {
                    return;
                }
                dictionary.Name = newDictionaryForm.InputResponse;
                // There is no check here for an existing name; the manager receives whatever was
                // typed.
                if (m_dictionaryManager != null)
                {
                    m_dictionaryManager.AddDictionary(dictionary);
                    cbxDictList.Items.Add(newDictionaryForm.InputResponse);
                    // Selecting the new name raises SelectedIndexChanged. The empty dictionary
                    // then clears the grid and enables editing.
                    cbxDictList.Text = newDictionaryForm.InputResponse;
                }
                else
                {
                    // With no workspace opened yet, an in-memory manager is created so a
                    // dictionary can be built first. btnOpenWorkspace_Click later offers to move
                    // it into a loaded workspace.
                    ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing.PLTSDictionaryManager dictionaryManager = new ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing.PLTSDictionaryManager();
                    dictionaryManager.AddDictionary(dictionary);
                    m_dictionaryManager = dictionaryManager;
                    cbxDictList.Items.Add(dictionary.Name);
                    // Selects the first item, which is the new name when the list was empty.
                    cbxDictList.Text = (string)cbxDictList.Items[0];
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Removes the shown dictionary after confirmation and saves the manager, so the removal
        /// reaches the dictionary workspace right away. The confirmation appears even when no
        /// manager exists, and then nothing is removed.
        /// </summary>
        private void btnOptionsDelete_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult result = MessageBox.Show(Properties.Resources.DeleteDictionaryPermanently, Properties.Resources.DeleteDictionary, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (m_dictionaryManager != null && result == DialogResult.Yes)
                {
                    string dictionaryName = cbxDictList.Text;
                    m_dictionaryManager.RemoveDictionary(dictionaryName);
                    cbxDictList.Items.Remove(dictionaryName);
                    // Selects the first remaining dictionary so the grid shows it. When none
                    // remain, no new selection is made.
                    if (cbxDictList.Items.Count > 0)
                    {
                        cbxDictList.Text = (string)cbxDictList.Items[0];
                    }
                    m_dictionaryManager.Save(m_workspace);
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Creates a new dictionary from a table with Search_Text, Replacement_Text and Type
        /// fields, the schema btnOptionsExport_Click writes. A dictionary manager must exist first.
        /// </summary>
        private void btnOptionsImport_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_dictionaryManager == null)
                {
                    MessageBox.Show(Properties.Resources.SelectWorkspaceBeforeImportingDictionary, ESRI.Production.Aeronautical.Desktop.AeronauticalDesktop.InvalidWorkspace, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    ITable table = ESRI.Production.Desktop.DesktopUtilities.BrowseForTable(this.Handle, "");
                    if (table != null)
                    {
                        int searchTextIndex = table.Fields.FindField("Search_Text");
                        int replacementTextIndex = table.Fields.FindField("Replacement_Text");
                        int typeIndex = table.Fields.FindField("Type");
                        List<string> missingFields = new List<string>();
                        if (searchTextIndex < 0)
                        {
                            missingFields.Add("Search_Text");
                        }
                        if (replacementTextIndex < 0)
                        {
                            missingFields.Add("Replacement_Text");
                        }
                        // All three fields are checked before the name form is shown, so a table
                        // with the wrong schema is rejected without asking for a name.
                        if (typeIndex < 0)
                        {
                            missingFields.Add("Type");
                        }
                        if (missingFields.Count > 0)
                        {
                            string message = string.Format("Selected table cannot be imported. Following field(s) are missing {0}", string.Join(", ", missingFields.ToArray()));
                            MessageBox.Show(message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                        IQueryFilter queryFilter = new QueryFilterClass();
                        ESRI.Production.Aeronautical.Engine.Interfaces.IPLTSDictionary dictionary = new ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing.PLTSDictionary();
                        NewDictionaryForm newDictionaryForm = new NewDictionaryForm();
                        // A null InputResponse means the name form was dismissed, and nothing is
                        // read.
                        newDictionaryForm.ShowDialog();
                        if (newDictionaryForm.InputResponse != null)
                        {
                            dictionary.Name = newDictionaryForm.InputResponse;
                            queryFilter.WhereClause = "";
                            ICursor cursor = table.Search(queryFilter, false);
                            IRow row = cursor.NextRow();
                            while (row != null)
                            {
                                ESRI.Production.Aeronautical.Engine.Interfaces.IPLTSDictionaryEntry entry = new ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing.PLTSDictionaryEntry();
                                // The Type value is unboxed as an int and mapped to the match type
                                // enum. Example: 3 gives the value that TypeValues labels as whole
                                // word, case insensitive. A null or non-int cell throws; the catch
                                // reports it and the dictionary is not added.
                                int typeValue = (int)row.get_Value(typeIndex);
                                ESRI.Production.Aeronautical.Engine.pltsRegularExpressionMatchType matchType = (ESRI.Production.Aeronautical.Engine.pltsRegularExpressionMatchType)Enum.ToObject(typeof(ESRI.Production.Aeronautical.Engine.pltsRegularExpressionMatchType), typeValue);
                                entry.SearchText = (string)row.get_Value(searchTextIndex);
                                entry.ReplacementText = (string)row.get_Value(replacementTextIndex);
                                // The entry keeps the source row's OID.
                                entry.OID = row.OID;
                                entry.MatchType = matchType;
                                dictionary.AddEntry(entry);
                                row = cursor.NextRow();
                            }
                            m_dictionaryManager.AddDictionary(dictionary);
                            cbxDictList.Items.Add(dictionary.Name);
                            // Setting SelectedIndex raises SelectedIndexChanged and shows the
                            // imported entries in the grid.
                            cbxDictList.SelectedIndex = cbxDictList.Items.IndexOf(dictionary.Name);
                            // The import exists only in memory until saved, so the flag makes the
                            // next drop-down click or save-dictionary persist it.
                            m_currentDictionaryDirty = true;
                            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(cursor);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Writes all rows of dsDictEntries, whatever their Select value, to a table with OBJECTID,
        /// Search_Text, Replacement_Text and Type fields that btnOptionsImport_Click can read back.
        /// It creates the table, or after confirmation empties an existing one with the right
        /// schema.
        /// </summary>
        private void btnOptionsExport_Click(object sender, EventArgs e)
        {
            try
            {
                IGxDialog dialog = new GxDialogClass();
                GxFilterTablesClass tableFilter = new GxFilterTablesClass();
                IGxObjectFilterCollection filterCollection = (IGxObjectFilterCollection)dialog;
                filterCollection.AddFilter((IGxObjectFilter)tableFilter, false);
                dialog.Title = Properties.Resources.SaveTable;
                if (!dialog.DoModalSave(this.Handle.ToInt32()))
                {
                    return;
                }
                IGxObject location = dialog.FinalLocation;
                if (location is IGxDatabase2)
                {
                    IWorkspaceEdit workspaceEdit;
                    IFeatureWorkspace featureWorkspace;
                    ITable table;
                    IField searchTextField = new FieldClass();
                    IField replacementTextField = new FieldClass();
                    IField typeField = new FieldClass();
                    IField objectIdField = new FieldClass();
                    IFields fields = new FieldsClass();
                    IFieldEdit searchTextFieldEdit = (IFieldEdit)searchTextField;
                    IFieldEdit replacementTextFieldEdit = (IFieldEdit)replacementTextField;
                    IFieldEdit typeFieldEdit = (IFieldEdit)typeField;
                    IFieldEdit objectIdFieldEdit = (IFieldEdit)objectIdField;
                    IFieldsEdit fieldsEdit = (IFieldsEdit)fields;
                    IQueryFilter queryFilter = new QueryFilterClass();
                    queryFilter.WhereClause = "";
                    ESRI.ArcGIS.Framework.IMouseCursor mouseCursor = new ESRI.ArcGIS.Framework.MouseCursorClass();
                    string tableName = dialog.Name;
                    mouseCursor.SetCursor(2);
                    IGxDatabase2 database = (IGxDatabase2)location;
                    database.Connect();
                    if (!database.IsConnected)
                    {
                        mouseCursor.SetCursor(0);
                        MessageBox.Show(Properties.Resources.ErrorConnectingDB);
                        return;
                    }
                    featureWorkspace = (IFeatureWorkspace)database.Workspace;
                    workspaceEdit = (IWorkspaceEdit)featureWorkspace;
                    objectIdFieldEdit.Name = "OBJECTID";
                    objectIdFieldEdit.Type = esriFieldType.esriFieldTypeOID;
                    typeFieldEdit.Name = "Type";
                    // Type is an integer field, so the grid's int Type values are stored
                    // unchanged.
                    typeFieldEdit.Type = esriFieldType.esriFieldTypeInteger;
                    searchTextFieldEdit.Name = "Search_Text";
                    searchTextFieldEdit.Type = esriFieldType.esriFieldTypeString;
                    searchTextFieldEdit.Length = 100;
                    replacementTextFieldEdit.Name = "Replacement_Text";
                    replacementTextFieldEdit.Type = esriFieldType.esriFieldTypeString;
                    replacementTextFieldEdit.Length = 100;
                    fieldsEdit.AddField(objectIdField);
                    fieldsEdit.AddField(searchTextField);
                    fieldsEdit.AddField(replacementTextField);
                    fieldsEdit.AddField(typeField);
                    try
                    {
                        featureWorkspace.CreateTable(dialog.Name, fields, null, null, null);
                    }
                    catch
                    {
                        mouseCursor.SetCursor(0);
                        DialogResult result = MessageBox.Show(Properties.Resources.TargetTableExists, Properties.Resources.OverwriteTable, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (result == DialogResult.Yes)
                        {
                            mouseCursor.SetCursor(2);
                            table = featureWorkspace.OpenTable(tableName);
                            if (table.Fields.FindField("Search_Text") == -1 || table.Fields.FindField("Replacement_Text") == -1 || table.Fields.FindField("Type") == -1)
                            {
                                mouseCursor.SetCursor(0);
                                MessageBox.Show(Properties.Resources.SchemaTargetIncorrect, Properties.Resources.SchemaError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                            // An existing table must also have OBJECTID; without it the export
                            // stops before any rows are deleted.
                            if (table.Fields.FindField("OBJECTID") == -1)
                            {
                                MessageBox.Show(string.Format(Properties.Resources.ObjectIDFieldRequired, Environment.NewLine, Environment.NewLine), Properties.Resources.MissingObjectIDField, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                            mouseCursor.SetCursor(2);
                            workspaceEdit.StartEditing(false);
                            workspaceEdit.StartEditOperation();
                            // Empties the existing table in its own edit session before the new
                            // rows are written.
                            table.DeleteSearchedRows(queryFilter);
                            workspaceEdit.StopEditOperation();
                            workspaceEdit.StopEditing(true);
                        }
                        else
                        {
                            return;
                        }
                    }
                    // This check comes after the table was created or emptied, so an empty grid
                    // leaves behind an empty table along with the message.
                    if (dsDictEntries.Rows.Count > 0)
                    {
                        workspaceEdit.StartEditing(false);
                        workspaceEdit.StartEditOperation();
                        table = featureWorkspace.OpenTable(tableName);
                        for (int rowIndex = 0; rowIndex < dsDictEntries.Rows.Count; rowIndex++)
                        {
                            UltraDataRow dataRow = dsDictEntries.Rows[rowIndex];
                            IRow newRow = table.CreateRow();
                            // The grid's column keys contain spaces, while the table's field names
                            // use underscores.
                            newRow.set_Value(newRow.Fields.FindField("Search_Text"), dataRow["Search Text"]);
                            newRow.set_Value(newRow.Fields.FindField("Replacement_Text"), dataRow["Replacement Text"]);
                            newRow.set_Value(newRow.Fields.FindField("Type"), dataRow["Type"]);
                            newRow.Store();
                        }
                        workspaceEdit.StopEditOperation();
                        workspaceEdit.StopEditing(true);
                        mouseCursor.SetCursor(0);
                        database.Disconnect();
                    }
                    else
                    {
                        MessageBox.Show(string.Format(Properties.Resources.NoEntriesToExport, Environment.NewLine), Properties.Resources.ExportError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                else
                {
                    MessageBox.Show(Properties.Resources.SaveTableInGeoDatabase);
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Runs the selected dictionary entries over every table/field pair in the apply workspace.
        /// A temporary dictionary is built from the checked grid rows. All pairs are processed in
        /// one edit operation that is committed if every Apply call succeeds and aborted otherwise.
        /// Nothing happens without an apply workspace.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            bool applySucceeded = true;
            bool startedEditing = false;
            ESRI.ArcGIS.Framework.IProgressDialog2 progressDialog = null;
            try
            {
                if (m_currentApplyWorkspace != null)
                {
                    // The tracker lets a click or key press cancel. It is passed to each Apply
                    // call, and the progress dialog created from it is hidden in finally.
                    ESRI.ArcGIS.esriSystem.ITrackCancel trackCancel = new ESRI.ArcGIS.Display.CancelTrackerClass();
                    trackCancel.CancelOnClick = true;
                    trackCancel.CancelOnKeyPress = true;
                    ESRI.ArcGIS.Framework.IProgressDialogFactory progressDialogFactory = new ESRI.ArcGIS.Framework.ProgressDialogFactoryClass();
                    progressDialog = (ESRI.ArcGIS.Framework.IProgressDialog2)progressDialogFactory.Create(trackCancel, 0);
                    progressDialog.Animation = ESRI.ArcGIS.Framework.esriProgressAnimationTypes.esriProgressSpiral;
                    progressDialog.Title = Properties.Resources.ReplacementDictionary1;
                    progressDialog.CancelEnabled = true;
                    string tableName, fieldName;
                    IFeatureWorkspace featureWorkspace = (IFeatureWorkspace)m_currentApplyWorkspace;
                    ITable table;
                    ESRI.Production.Aeronautical.Engine.Interfaces.IPLTSDictionary applyDictionary = new ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing.PLTSDictionary();
                    int entryCount = 0;
                    IWorkspaceEdit workspaceEdit = (IWorkspaceEdit)m_currentApplyWorkspace;
                    applyDictionary.Name = "TempApplyDictionary";
                    for (int rowIndex = 0; rowIndex < dsDictEntries.Rows.Count; rowIndex++)
                    {
                        ESRI.Production.Aeronautical.Engine.Interfaces.IPLTSDictionaryEntry entry = new ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing.PLTSDictionaryEntry();
                        // Only checked rows are used. A checked row with empty Search Text is
                        // skipped with a message giving its 1-based number. Example: rows (checked
                        // "ABC"), (checked ""), (unchecked "X") give entryCount 1 and a warning
                        // for row 2.
                        if ((bool)dsDictEntries.Rows[rowIndex]["Select"])
                        {
                            if (dsDictEntries.Rows[rowIndex]["Search Text"].ToString() != "")
                            {
                                entry.SearchText = (string)dsDictEntries.Rows[rowIndex]["Search Text"];
                                entry.ReplacementText = (string)dsDictEntries.Rows[rowIndex]["Replacement Text"];
                                entry.MatchType = (ESRI.Production.Aeronautical.Engine.pltsRegularExpressionMatchType)Enum.ToObject(typeof(ESRI.Production.Aeronautical.Engine.pltsRegularExpressionMatchType), (int)dsDictEntries.Rows[rowIndex]["Type"]);
                                applyDictionary.AddEntry(entry);
                                entryCount++;
                            }
                            else
                            {
                                MessageBox.Show(string.Format(Properties.Resources.InvalidRow, rowIndex + 1), Properties.Resources.InvalidEntry, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                    }
                    if (entryCount > 0)
                    {
                        if (dsApplyTable.Rows.Count > 0)
                        {
                            // If the workspace is already being edited, the operation joins that
                            // session and leaves it open. Otherwise it starts one and records that
                            // it must close it.
                            if (workspaceEdit.IsBeingEdited())
                            {
                                startedEditing = false;
                            }
                            else
                            {
                                workspaceEdit.StartEditing(false);
                                startedEditing = true;
                            }
                            workspaceEdit.StartEditOperation();
                            // The loop stops after the first pair whose Apply returns false; the
                            // remaining pairs are not processed.
                            for (int rowIndex = 0; rowIndex < dsApplyTable.Rows.Count && applySucceeded; rowIndex++)
                            {
                                UltraDataRow dataRow = dsApplyTable.Rows[rowIndex];
                                tableName = (string)dataRow["Table"];
                                fieldName = (string)dataRow["Field"];
                                try
                                {
                                    try
                                    {
                                        // Tries the name as a table first and falls back to a
                                        // feature class when that open throws.
                                        table = ESRI.Production.Engine.GeodatabaseUtilities.Workspace_OpenTable(featureWorkspace as IWorkspace, tableName);
                                    }
                                    catch
                                    {
                                        table = ESRI.Production.Engine.GeodatabaseUtilities.Workspace_OpenFeatureClass(featureWorkspace as IWorkspace, tableName) as ITable;
                                    }
                                    applySucceeded = applyDictionary.Apply(table, fieldName, trackCancel);
                                }
                                catch
                                {
                                    // When both opens fail, or Apply throws, the table name is
                                    // reported. applySucceeded is not changed, so the loop goes on
                                    // to the next pair.
                                    MessageBox.Show(string.Format(Properties.Resources.TableNameNotFound, tableName), Properties.Resources.ApplyError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                }
                            }
                            // Every pair's changes are kept together or dropped together, because
                            // they share one edit operation.
                            if (applySucceeded)
                            {
                                workspaceEdit.StopEditOperation();
                            }
                            else
                            {
                                workspaceEdit.AbortEditOperation();
                            }
                            // The session is closed only when this method opened it: saved on
                            // success, discarded on failure.
                            if (startedEditing)
                            {
                                if (applySucceeded)
                                {
                                    workspaceEdit.StopEditing(true);
                                }
                                else
                                {
                                    workspaceEdit.StopEditing(false);
                                }
                            }
                        }
                        else
                        {
                            MessageBox.Show(string.Format(Properties.Resources.NoTableFieldPairs, Environment.NewLine), Properties.Resources.ApplyError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }
                    else
                    {
                        MessageBox.Show(Properties.Resources.NoDictionaryEntriesSelected, Properties.Resources.ApplyError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            finally
            {
                if (progressDialog != null)
                {
                    progressDialog.HideDialog();
                }
            }
        }

        /// <summary>
        /// Asks for a name and stores the checked grid rows as a new dictionary in the manager,
        /// then saves the manager to the dictionary workspace. The shown dictionary is left
        /// unchanged.
        /// </summary>
        private void btnSaveSelected_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_dictionaryManager != null)
                {
                    NewDictionaryForm newDictionaryForm = new NewDictionaryForm();
                    newDictionaryForm.ShowDialog();
                    if (newDictionaryForm.InputResponse != null)
                    {
                        ESRI.Production.Aeronautical.Engine.Interfaces.IPLTSDictionary dictionary = new ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing.PLTSDictionary();
                        int entryCount = 0;
                        dictionary.Name = newDictionaryForm.InputResponse;
                        for (int rowIndex = 0; rowIndex < dsDictEntries.Rows.Count; rowIndex++)
                        {
                            ESRI.Production.Aeronautical.Engine.Interfaces.IPLTSDictionaryEntry entry = new ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing.PLTSDictionaryEntry();
                            // Uses the same filter as Apply. Unchecked rows are left out, and
                            // checked rows with empty Search Text are reported by 1-based number
                            // and skipped.
                            if ((bool)dsDictEntries.Rows[rowIndex]["Select"])
                            {
                                if (dsDictEntries.Rows[rowIndex]["Search Text"].ToString() != "")
                                {
                                    entry.SearchText = (string)dsDictEntries.Rows[rowIndex]["Search Text"];
                                    entry.ReplacementText = (string)dsDictEntries.Rows[rowIndex]["Replacement Text"];
                                    entry.MatchType = (ESRI.Production.Aeronautical.Engine.pltsRegularExpressionMatchType)Enum.ToObject(typeof(ESRI.Production.Aeronautical.Engine.pltsRegularExpressionMatchType), (int)dsDictEntries.Rows[rowIndex]["Type"]);
                                    dictionary.AddEntry(entry);
                                    entryCount++;
                                }
                                else
                                {
                                    MessageBox.Show(string.Format(Properties.Resources.InvalidRowToSave, rowIndex + 1), Properties.Resources.InvalidEntry, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                }
                            }
                        }
                        // When no row qualifies, nothing is added and a message explains why.
                        if (entryCount > 0)
                        {
                            m_dictionaryManager.AddDictionary(dictionary);
                            cbxDictList.Items.Add(dictionary.Name);
                            // Selecting the first item and then the new name's index may raise
                            // SelectedIndexChanged twice. The last selection leaves the new
                            // dictionary in the grid.
                            cbxDictList.Text = (string)cbxDictList.Items[0];
                            cbxDictList.SelectedIndex = cbxDictList.Items.IndexOf(newDictionaryForm.InputResponse);
                            m_dictionaryManager.Save(m_workspace);
                        }
                        else
                        {
                            MessageBox.Show(Properties.Resources.NoValidEntriesToSave, Properties.Resources.NoEntrieToSave, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Replaces the named dictionary's entries with every grid row, checked or not. Callers use
        /// it before the manager is saved so grid edits reach the workspace. Nothing is done when
        /// the manager or the named dictionary is missing.
        /// </summary>
        private void SaveDirtyDictionary(string dictionaryName)
        {
            try
            {
                if (m_dictionaryManager != null)
                {
                    ESRI.Production.Aeronautical.Engine.Interfaces.IPLTSDictionary dictionary = m_dictionaryManager.GetDictionary(dictionaryName);
                    if (dictionary != null)
                    {
                        // Clears the existing entries first, so rows deleted from the grid are
                        // gone from the dictionary too.
                        dictionary.Clear();
                        for (int rowIndex = 0; rowIndex < dsDictEntries.Rows.Count; rowIndex++)
                        {
                            // A row with empty Search Text triggers a warning showing its
                            // zero-based index, but it is still added below.
                            if (dsDictEntries.Rows[rowIndex]["Search Text"].ToString() == "")
                            {
                                MessageBox.Show(string.Format(Properties.Resources.InvalidRowToSave, rowIndex.ToString()), Properties.Resources.InvalidEntry, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing.PLTSDictionaryEntry entry = new ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing.PLTSDictionaryEntry();
                            entry.SearchText = (string)dsDictEntries.Rows[rowIndex]["Search Text"];
                            entry.ReplacementText = (string)dsDictEntries.Rows[rowIndex]["Replacement Text"];
                            // The int Type cell is mapped back to the match type enum, the reverse
                            // of the cast in cbxDictList_SelectedIndexChanged.
                            entry.MatchType = (ESRI.Production.Aeronautical.Engine.pltsRegularExpressionMatchType)Enum.ToObject(typeof(ESRI.Production.Aeronautical.Engine.pltsRegularExpressionMatchType), (int)dsDictEntries.Rows[rowIndex]["Type"]);
                            entry.OID = (int)dsDictEntries.Rows[rowIndex]["OBJECTID"];
                            dictionary.AddEntry((ESRI.Production.Aeronautical.Engine.Interfaces.IPLTSDictionaryEntry)entry);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported here and not rethrown, so callers carry on with their
                // flag reset and manager save.
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Empties the dictionary grid by deleting its last row until none remain. Delete(false)
        /// skips the confirmation prompt the grid would otherwise show.
        /// </summary>
        private void ClearDictionaryGrid()
        {
            while (grdDictEntries.Rows.Count > 0)
            {
                grdDictEntries.Rows[grdDictEntries.Rows.Count - 1].Delete(false);
            }
        }

        /// <summary>
        /// Dictionary workspace, set only by btnOpenWorkspace_Click after both tables are found and
        /// loaded. Every manager save writes here, and it stays null while dictionaries exist only
        /// in memory.
        /// </summary>
        ESRI.ArcGIS.Geodatabase.IWorkspace m_workspace;
        /// <summary>
        /// Workspace that Apply edits and that the table and field lists come from. It is set by
        /// btnApplyWorkspace_Click after the connection and table checks.
        /// </summary>
        ESRI.ArcGIS.Geodatabase.IWorkspace m_currentApplyWorkspace;
        /// <summary>
        /// Holds all dictionaries listed in cbxDictList. It is either loaded from m_workspace or
        /// created in memory by btnOptions_Click.
        /// </summary>
        ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing.PLTSDictionaryManager m_dictionaryManager;
        /// <summary>
        /// Popup content of btnOptions, holding the export, import and delete buttons.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// True while the shown dictionary has edits or an import not yet written back. Grid edits
        /// and import set it; saves and declined prompts clear it.
        /// </summary>
        private bool m_currentDictionaryDirty;
    }
}
