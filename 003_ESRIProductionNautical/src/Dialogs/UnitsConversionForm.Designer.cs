namespace ESRI.Production.Nautical.Dialogs
{
  partial class UnitsConversionForm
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UnitsConversionForm));
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.btnNext = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.progressBar1 = new System.Windows.Forms.ProgressBar();
      this.lvDQYSourceIDs = new System.Windows.Forms.ListView();
      this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.lblSelectionStatus = new System.Windows.Forms.Label();
      this.lblSelectionType = new System.Windows.Forms.Label();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.optDQY = new System.Windows.Forms.RadioButton();
      this.optSelectedSet = new System.Windows.Forms.RadioButton();
      this.grpConvert = new System.Windows.Forms.GroupBox();
      this.lblItems = new System.Windows.Forms.Label();
      this.btnApply = new System.Windows.Forms.Button();
      this.groupBox6 = new System.Windows.Forms.GroupBox();
      this.optSurvey1972 = new System.Windows.Forms.RadioButton();
      this.optSurveyDefault = new System.Windows.Forms.RadioButton();
      this.groupBox5 = new System.Windows.Forms.GroupBox();
      this.optElevDefault = new System.Windows.Forms.RadioButton();
      this.optElevFeet = new System.Windows.Forms.RadioButton();
      this.groupBox4 = new System.Windows.Forms.GroupBox();
      this.optDepthFathomsAndFractions = new System.Windows.Forms.RadioButton();
      this.optDepthFathomsAndFeet = new System.Windows.Forms.RadioButton();
      this.optDepthFeet = new System.Windows.Forms.RadioButton();
      this.optDepthFathoms = new System.Windows.Forms.RadioButton();
      this.optDepthDefault = new System.Windows.Forms.RadioButton();
      this.btnClearAll = new System.Windows.Forms.Button();
      this.btnSelAll = new System.Windows.Forms.Button();
      this.btnBack = new System.Windows.Forms.Button();
      this.trvFLayers = new System.Windows.Forms.TreeView();
      this.statusStrip1 = new System.Windows.Forms.StatusStrip();
      this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
      this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
      this.groupBox1.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.grpConvert.SuspendLayout();
      this.groupBox6.SuspendLayout();
      this.groupBox5.SuspendLayout();
      this.groupBox4.SuspendLayout();
      this.statusStrip1.SuspendLayout();
      this.flowLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Controls.Add(this.btnNext);
      this.groupBox1.Controls.Add(this.btnCancel);
      this.groupBox1.Controls.Add(this.progressBar1);
      this.groupBox1.Controls.Add(this.lvDQYSourceIDs);
      this.groupBox1.Controls.Add(this.lblSelectionStatus);
      this.groupBox1.Controls.Add(this.lblSelectionType);
      this.groupBox1.Controls.Add(this.groupBox2);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // btnNext
      // 
      resources.ApplyResources(this.btnNext, "btnNext");
      this.btnNext.Name = "btnNext";
      this.btnNext.UseVisualStyleBackColor = true;
      this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // progressBar1
      // 
      resources.ApplyResources(this.progressBar1, "progressBar1");
      this.progressBar1.Name = "progressBar1";
      // 
      // lvDQYSourceIDs
      // 
      this.lvDQYSourceIDs.CheckBoxes = true;
      this.lvDQYSourceIDs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
      this.lvDQYSourceIDs.FullRowSelect = true;
      resources.ApplyResources(this.lvDQYSourceIDs, "lvDQYSourceIDs");
      this.lvDQYSourceIDs.MultiSelect = false;
      this.lvDQYSourceIDs.Name = "lvDQYSourceIDs";
      this.lvDQYSourceIDs.UseCompatibleStateImageBehavior = false;
      this.lvDQYSourceIDs.View = System.Windows.Forms.View.Details;
      this.lvDQYSourceIDs.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvDQYSourceIDs_ItemChecked);
      this.lvDQYSourceIDs.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvDQYSourceIDs_ItemSelectionChanged);
      // 
      // columnHeader1
      // 
      resources.ApplyResources(this.columnHeader1, "columnHeader1");
      // 
      // lblSelectionStatus
      // 
      resources.ApplyResources(this.lblSelectionStatus, "lblSelectionStatus");
      this.lblSelectionStatus.Name = "lblSelectionStatus";
      // 
      // lblSelectionType
      // 
      resources.ApplyResources(this.lblSelectionType, "lblSelectionType");
      this.lblSelectionType.Name = "lblSelectionType";
      // 
      // groupBox2
      // 
      resources.ApplyResources(this.groupBox2, "groupBox2");
      this.groupBox2.Controls.Add(this.optDQY);
      this.groupBox2.Controls.Add(this.optSelectedSet);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.TabStop = false;
      // 
      // optDQY
      // 
      resources.ApplyResources(this.optDQY, "optDQY");
      this.optDQY.Name = "optDQY";
      this.optDQY.TabStop = true;
      this.optDQY.UseVisualStyleBackColor = true;
      this.optDQY.CheckedChanged += new System.EventHandler(this.optDQY_CheckedChanged);
      this.optDQY.Click += new System.EventHandler(this.optDQY_Click);
      // 
      // optSelectedSet
      // 
      resources.ApplyResources(this.optSelectedSet, "optSelectedSet");
      this.optSelectedSet.Name = "optSelectedSet";
      this.optSelectedSet.TabStop = true;
      this.optSelectedSet.UseVisualStyleBackColor = true;
      this.optSelectedSet.Click += new System.EventHandler(this.optSelectedSet_Click);
      // 
      // grpConvert
      // 
      resources.ApplyResources(this.grpConvert, "grpConvert");
      this.grpConvert.Controls.Add(this.lblItems);
      this.grpConvert.Controls.Add(this.btnApply);
      this.grpConvert.Controls.Add(this.groupBox6);
      this.grpConvert.Controls.Add(this.groupBox5);
      this.grpConvert.Controls.Add(this.groupBox4);
      this.grpConvert.Controls.Add(this.btnClearAll);
      this.grpConvert.Controls.Add(this.btnSelAll);
      this.grpConvert.Controls.Add(this.btnBack);
      this.grpConvert.Controls.Add(this.trvFLayers);
      this.grpConvert.Name = "grpConvert";
      this.grpConvert.TabStop = false;
      // 
      // lblItems
      // 
      resources.ApplyResources(this.lblItems, "lblItems");
      this.lblItems.Name = "lblItems";
      // 
      // btnApply
      // 
      resources.ApplyResources(this.btnApply, "btnApply");
      this.btnApply.Name = "btnApply";
      this.btnApply.UseVisualStyleBackColor = true;
      this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
      // 
      // groupBox6
      // 
      resources.ApplyResources(this.groupBox6, "groupBox6");
      this.groupBox6.Controls.Add(this.optSurvey1972);
      this.groupBox6.Controls.Add(this.optSurveyDefault);
      this.groupBox6.Name = "groupBox6";
      this.groupBox6.TabStop = false;
      // 
      // optSurvey1972
      // 
      resources.ApplyResources(this.optSurvey1972, "optSurvey1972");
      this.optSurvey1972.Name = "optSurvey1972";
      this.optSurvey1972.TabStop = true;
      this.optSurvey1972.UseVisualStyleBackColor = true;
      // 
      // optSurveyDefault
      // 
      resources.ApplyResources(this.optSurveyDefault, "optSurveyDefault");
      this.optSurveyDefault.Checked = true;
      this.optSurveyDefault.Name = "optSurveyDefault";
      this.optSurveyDefault.TabStop = true;
      this.optSurveyDefault.UseVisualStyleBackColor = true;
      // 
      // groupBox5
      // 
      resources.ApplyResources(this.groupBox5, "groupBox5");
      this.groupBox5.Controls.Add(this.optElevDefault);
      this.groupBox5.Controls.Add(this.optElevFeet);
      this.groupBox5.Name = "groupBox5";
      this.groupBox5.TabStop = false;
      // 
      // optElevDefault
      // 
      resources.ApplyResources(this.optElevDefault, "optElevDefault");
      this.optElevDefault.Checked = true;
      this.optElevDefault.Name = "optElevDefault";
      this.optElevDefault.TabStop = true;
      this.optElevDefault.UseVisualStyleBackColor = true;
      this.optElevDefault.Click += new System.EventHandler(this.optElevDefault_Click);
      // 
      // optElevFeet
      // 
      resources.ApplyResources(this.optElevFeet, "optElevFeet");
      this.optElevFeet.Name = "optElevFeet";
      this.optElevFeet.TabStop = true;
      this.optElevFeet.UseVisualStyleBackColor = true;
      this.optElevFeet.Click += new System.EventHandler(this.optElevFeet_Click);
      // 
      // groupBox4
      // 
      resources.ApplyResources(this.groupBox4, "groupBox4");
      this.groupBox4.Controls.Add(this.optDepthFathomsAndFractions);
      this.groupBox4.Controls.Add(this.optDepthFathomsAndFeet);
      this.groupBox4.Controls.Add(this.optDepthFeet);
      this.groupBox4.Controls.Add(this.optDepthFathoms);
      this.groupBox4.Controls.Add(this.optDepthDefault);
      this.groupBox4.Name = "groupBox4";
      this.groupBox4.TabStop = false;
      // 
      // optDepthFathomsAndFractions
      // 
      resources.ApplyResources(this.optDepthFathomsAndFractions, "optDepthFathomsAndFractions");
      this.optDepthFathomsAndFractions.Name = "optDepthFathomsAndFractions";
      this.optDepthFathomsAndFractions.TabStop = true;
      this.optDepthFathomsAndFractions.UseVisualStyleBackColor = true;
      this.optDepthFathomsAndFractions.Click += new System.EventHandler(this.optDepthNotDefault_Click);
      // 
      // optDepthFathomsAndFeet
      // 
      resources.ApplyResources(this.optDepthFathomsAndFeet, "optDepthFathomsAndFeet");
      this.optDepthFathomsAndFeet.Name = "optDepthFathomsAndFeet";
      this.optDepthFathomsAndFeet.TabStop = true;
      this.optDepthFathomsAndFeet.UseVisualStyleBackColor = true;
      this.optDepthFathomsAndFeet.Click += new System.EventHandler(this.optDepthNotDefault_Click);
      // 
      // optDepthFeet
      // 
      resources.ApplyResources(this.optDepthFeet, "optDepthFeet");
      this.optDepthFeet.Name = "optDepthFeet";
      this.optDepthFeet.TabStop = true;
      this.optDepthFeet.UseVisualStyleBackColor = true;
      this.optDepthFeet.Click += new System.EventHandler(this.optDepthNotDefault_Click);
      // 
      // optDepthFathoms
      // 
      resources.ApplyResources(this.optDepthFathoms, "optDepthFathoms");
      this.optDepthFathoms.Name = "optDepthFathoms";
      this.optDepthFathoms.TabStop = true;
      this.optDepthFathoms.UseVisualStyleBackColor = true;
      this.optDepthFathoms.Click += new System.EventHandler(this.optDepthNotDefault_Click);
      // 
      // optDepthDefault
      // 
      resources.ApplyResources(this.optDepthDefault, "optDepthDefault");
      this.optDepthDefault.Checked = true;
      this.optDepthDefault.Name = "optDepthDefault";
      this.optDepthDefault.TabStop = true;
      this.optDepthDefault.UseVisualStyleBackColor = true;
      this.optDepthDefault.Click += new System.EventHandler(this.optDepthDefault_Click);
      // 
      // btnClearAll
      // 
      resources.ApplyResources(this.btnClearAll, "btnClearAll");
      this.btnClearAll.Name = "btnClearAll";
      this.btnClearAll.UseVisualStyleBackColor = true;
      this.btnClearAll.Click += new System.EventHandler(this.btnClearAll_Click);
      // 
      // btnSelAll
      // 
      resources.ApplyResources(this.btnSelAll, "btnSelAll");
      this.btnSelAll.Name = "btnSelAll";
      this.btnSelAll.UseVisualStyleBackColor = true;
      this.btnSelAll.Click += new System.EventHandler(this.btnSelAll_Click);
      // 
      // btnBack
      // 
      resources.ApplyResources(this.btnBack, "btnBack");
      this.btnBack.Name = "btnBack";
      this.btnBack.UseVisualStyleBackColor = true;
      this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
      // 
      // trvFLayers
      // 
      this.trvFLayers.CheckBoxes = true;
      resources.ApplyResources(this.trvFLayers, "trvFLayers");
      this.trvFLayers.Name = "trvFLayers";
      this.trvFLayers.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.trvFLayers_AfterCheck);
      this.trvFLayers.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvFLayers_AfterSelect);
      // 
      // statusStrip1
      // 
      this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
      resources.ApplyResources(this.statusStrip1, "statusStrip1");
      this.statusStrip1.Name = "statusStrip1";
      this.statusStrip1.SizingGrip = false;
      // 
      // toolStripStatusLabel1
      // 
      this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
      resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
      // 
      // flowLayoutPanel1
      // 
      resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
      this.flowLayoutPanel1.Controls.Add(this.groupBox1);
      this.flowLayoutPanel1.Controls.Add(this.grpConvert);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      // 
      // UnitsConversionForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.flowLayoutPanel1);
      this.Controls.Add(this.statusStrip1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "UnitsConversionForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.UnitsConversionForm_Load);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.grpConvert.ResumeLayout(false);
      this.grpConvert.PerformLayout();
      this.groupBox6.ResumeLayout(false);
      this.groupBox6.PerformLayout();
      this.groupBox5.ResumeLayout(false);
      this.groupBox5.PerformLayout();
      this.groupBox4.ResumeLayout(false);
      this.groupBox4.PerformLayout();
      this.statusStrip1.ResumeLayout(false);
      this.statusStrip1.PerformLayout();
      this.flowLayoutPanel1.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Label lblSelectionType;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.RadioButton optDQY;
    private System.Windows.Forms.RadioButton optSelectedSet;
    private System.Windows.Forms.ListView lvDQYSourceIDs;
    private System.Windows.Forms.Label lblSelectionStatus;
    private System.Windows.Forms.Button btnNext;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.ProgressBar progressBar1;
    private System.Windows.Forms.GroupBox grpConvert;
    private System.Windows.Forms.TreeView trvFLayers;
    private System.Windows.Forms.Button btnSelAll;
    private System.Windows.Forms.Button btnBack;
    private System.Windows.Forms.GroupBox groupBox4;
    private System.Windows.Forms.RadioButton optDepthFeet;
    private System.Windows.Forms.RadioButton optDepthFathoms;
    private System.Windows.Forms.RadioButton optDepthDefault;
    private System.Windows.Forms.Button btnClearAll;
    private System.Windows.Forms.RadioButton optDepthFathomsAndFeet;
    private System.Windows.Forms.RadioButton optDepthFathomsAndFractions;
    private System.Windows.Forms.GroupBox groupBox5;
    private System.Windows.Forms.RadioButton optElevDefault;
    private System.Windows.Forms.RadioButton optElevFeet;
    private System.Windows.Forms.GroupBox groupBox6;
    private System.Windows.Forms.Button btnApply;
    private System.Windows.Forms.RadioButton optSurvey1972;
    private System.Windows.Forms.RadioButton optSurveyDefault;
    private System.Windows.Forms.StatusStrip statusStrip1;
    private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
    private System.Windows.Forms.ColumnHeader columnHeader1;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    private System.Windows.Forms.Label lblItems;
  }
}
