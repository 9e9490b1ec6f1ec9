namespace ESRI.Production.Nautical.Dialogs
{
    partial class CheckoutReplicaInputsDialog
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckoutReplicaInputsDialog));
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.selectVersionLabel = new System.Windows.Forms.Label();
            this.versionComboBox = new System.Windows.Forms.ComboBox();
            this.scalebandComboBox = new System.Windows.Forms.ComboBox();
            this.replicateToLabel = new System.Windows.Forms.Label();
            this.targetFGDBTextbox = new System.Windows.Forms.TextBox();
            this.browseFGDBButton = new System.Windows.Forms.Button();
            this.replicaNameLabel = new System.Windows.Forms.Label();
            this.replicaNameTextBox = new System.Windows.Forms.TextBox();
            this.sdeWorkspaceLabel = new System.Windows.Forms.Label();
            this.SDEWkspTextbox = new System.Windows.Forms.TextBox();
            this.browseSDEButton = new System.Windows.Forms.Button();
            this.extractionGroupBox = new System.Windows.Forms.GroupBox();
            this.sqlButton = new System.Windows.Forms.Button();
            this.customExtractionTextBox = new System.Windows.Forms.TextBox();
            this.customExtractionRadioButton = new System.Windows.Forms.RadioButton();
            this.scalebandRadioButton = new System.Windows.Forms.RadioButton();
            this.customExtractionTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.cbFilterRelationships = new System.Windows.Forms.CheckBox();
            this.extractionGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // selectVersionLabel
            // 
            resources.ApplyResources(this.selectVersionLabel, "selectVersionLabel");
            this.selectVersionLabel.Name = "selectVersionLabel";
            // 
            // versionComboBox
            // 
            resources.ApplyResources(this.versionComboBox, "versionComboBox");
            this.versionComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.versionComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.versionComboBox.FormattingEnabled = true;
            this.versionComboBox.Name = "versionComboBox";
            this.versionComboBox.SelectedIndexChanged += new System.EventHandler(this.versionComboBox_SelectedIndexChanged);
            this.versionComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.versionComboBox_KeyDown);
            this.versionComboBox.MouseEnter += new System.EventHandler(this.versionComboBox_MouseEnter);
            this.versionComboBox.MouseLeave += new System.EventHandler(this.versionComboBox_MouseLeave);
            // 
            // scalebandComboBox
            // 
            this.scalebandComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.scalebandComboBox, "scalebandComboBox");
            this.scalebandComboBox.Name = "scalebandComboBox";
            // 
            // replicateToLabel
            // 
            resources.ApplyResources(this.replicateToLabel, "replicateToLabel");
            this.replicateToLabel.Name = "replicateToLabel";
            // 
            // targetFGDBTextbox
            // 
            resources.ApplyResources(this.targetFGDBTextbox, "targetFGDBTextbox");
            this.targetFGDBTextbox.Name = "targetFGDBTextbox";
            this.targetFGDBTextbox.ReadOnly = true;
            // 
            // browseFGDBButton
            // 
            resources.ApplyResources(this.browseFGDBButton, "browseFGDBButton");
            this.browseFGDBButton.Name = "browseFGDBButton";
            this.browseFGDBButton.UseVisualStyleBackColor = true;
            this.browseFGDBButton.Click += new System.EventHandler(this.browseFGDBButton_Click);
            // 
            // replicaNameLabel
            // 
            resources.ApplyResources(this.replicaNameLabel, "replicaNameLabel");
            this.replicaNameLabel.Name = "replicaNameLabel";
            // 
            // replicaNameTextBox
            // 
            resources.ApplyResources(this.replicaNameTextBox, "replicaNameTextBox");
            this.replicaNameTextBox.Name = "replicaNameTextBox";
            this.replicaNameTextBox.TextChanged += new System.EventHandler(this.replicaNameTextBox_TextChanged);
            this.replicaNameTextBox.Leave += new System.EventHandler(this.replicaNameTextBox_Leave);
            // 
            // sdeWorkspaceLabel
            // 
            resources.ApplyResources(this.sdeWorkspaceLabel, "sdeWorkspaceLabel");
            this.sdeWorkspaceLabel.Name = "sdeWorkspaceLabel";
            // 
            // SDEWkspTextbox
            // 
            resources.ApplyResources(this.SDEWkspTextbox, "SDEWkspTextbox");
            this.SDEWkspTextbox.Name = "SDEWkspTextbox";
            this.SDEWkspTextbox.ReadOnly = true;
            // 
            // browseSDEButton
            // 
            resources.ApplyResources(this.browseSDEButton, "browseSDEButton");
            this.browseSDEButton.Name = "browseSDEButton";
            this.browseSDEButton.UseVisualStyleBackColor = true;
            this.browseSDEButton.Click += new System.EventHandler(this.browseSDEButton_Click);
            // 
            // extractionGroupBox
            // 
            resources.ApplyResources(this.extractionGroupBox, "extractionGroupBox");
            this.extractionGroupBox.Controls.Add(this.cbFilterRelationships);
            this.extractionGroupBox.Controls.Add(this.sqlButton);
            this.extractionGroupBox.Controls.Add(this.customExtractionTextBox);
            this.extractionGroupBox.Controls.Add(this.customExtractionRadioButton);
            this.extractionGroupBox.Controls.Add(this.scalebandRadioButton);
            this.extractionGroupBox.Controls.Add(this.scalebandComboBox);
            this.extractionGroupBox.Name = "extractionGroupBox";
            this.extractionGroupBox.TabStop = false;
            // 
            // sqlButton
            // 
            resources.ApplyResources(this.sqlButton, "sqlButton");
            this.sqlButton.Name = "sqlButton";
            this.sqlButton.UseVisualStyleBackColor = true;
            this.sqlButton.Click += new System.EventHandler(this.sqlButton_Click);
            // 
            // customExtractionTextBox
            // 
            resources.ApplyResources(this.customExtractionTextBox, "customExtractionTextBox");
            this.customExtractionTextBox.Name = "customExtractionTextBox";
            this.customExtractionTextBox.TextChanged += new System.EventHandler(this.customExtractionTextBox_TextChanged);
            // 
            // customExtractionRadioButton
            // 
            resources.ApplyResources(this.customExtractionRadioButton, "customExtractionRadioButton");
            this.customExtractionRadioButton.Name = "customExtractionRadioButton";
            this.customExtractionRadioButton.UseVisualStyleBackColor = true;
            this.customExtractionRadioButton.CheckedChanged += new System.EventHandler(this.customExtractionRadioButton_CheckedChanged);
            // 
            // scalebandRadioButton
            // 
            resources.ApplyResources(this.scalebandRadioButton, "scalebandRadioButton");
            this.scalebandRadioButton.Checked = true;
            this.scalebandRadioButton.Name = "scalebandRadioButton";
            this.scalebandRadioButton.TabStop = true;
            this.scalebandRadioButton.UseVisualStyleBackColor = true;
            this.scalebandRadioButton.CheckedChanged += new System.EventHandler(this.scalebandRadioButton_CheckedChanged);
            // 
            // customExtractionTooltip
            // 
            this.customExtractionTooltip.AutoPopDelay = 60000;
            this.customExtractionTooltip.InitialDelay = 500;
            this.customExtractionTooltip.ReshowDelay = 100;
            // 
            // cbFilterRelationships
            // 
            resources.ApplyResources(this.cbFilterRelationships, "cbFilterRelationships");
            this.cbFilterRelationships.Checked = true;
            this.cbFilterRelationships.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbFilterRelationships.Name = "cbFilterRelationships";
            this.customExtractionTooltip.SetToolTip(this.cbFilterRelationships, resources.GetString("cbFilterRelationships.ToolTip"));
            this.cbFilterRelationships.UseVisualStyleBackColor = true;
            // 
            // CheckoutReplicaInputsDialog
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.targetFGDBTextbox);
            this.Controls.Add(this.replicateToLabel);
            this.Controls.Add(this.browseFGDBButton);
            this.Controls.Add(this.replicaNameTextBox);
            this.Controls.Add(this.browseSDEButton);
            this.Controls.Add(this.SDEWkspTextbox);
            this.Controls.Add(this.sdeWorkspaceLabel);
            this.Controls.Add(this.replicaNameLabel);
            this.Controls.Add(this.versionComboBox);
            this.Controls.Add(this.selectVersionLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.extractionGroupBox);
            this.Name = "CheckoutReplicaInputsDialog";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.CheckoutReplicaInputsDialog_Load);
            this.extractionGroupBox.ResumeLayout(false);
            this.extractionGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Label selectVersionLabel;
        private System.Windows.Forms.ComboBox versionComboBox;
        private System.Windows.Forms.ComboBox scalebandComboBox;
        private System.Windows.Forms.Label replicateToLabel;
        private System.Windows.Forms.TextBox targetFGDBTextbox;
        private System.Windows.Forms.Button browseFGDBButton;
        private System.Windows.Forms.Label replicaNameLabel;
        private System.Windows.Forms.TextBox replicaNameTextBox;
        private System.Windows.Forms.Label sdeWorkspaceLabel;
        private System.Windows.Forms.TextBox SDEWkspTextbox;
        private System.Windows.Forms.Button browseSDEButton;
        private System.Windows.Forms.GroupBox extractionGroupBox;
        private System.Windows.Forms.RadioButton customExtractionRadioButton;
        private System.Windows.Forms.RadioButton scalebandRadioButton;
        private System.Windows.Forms.TextBox customExtractionTextBox;
        private System.Windows.Forms.Button sqlButton;
        private System.Windows.Forms.ToolTip customExtractionTooltip;
        private System.Windows.Forms.CheckBox cbFilterRelationships;
    }
}
