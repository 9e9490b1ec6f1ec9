namespace ESRI.Production.Nautical.GTE
{
    partial class GTEScaleBarUserControl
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ReferenceScaleTextBox = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.FontNameComboBox = new System.Windows.Forms.ComboBox();
            this.BackgroundColorButton = new System.Windows.Forms.Button();
            this.FontSizeComboBox = new System.Windows.Forms.ComboBox();
            this.BackgroundLabel = new System.Windows.Forms.Label();
            this.SymbolColorButton = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.MaxDivisionCountNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.MinDivisionWidthTextBox = new System.Windows.Forms.TextBox();
            this.MaxDivisionWidthTextBox = new System.Windows.Forms.TextBox();
            this.MinSubDivisionCountNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.MaxSubDivisionCountNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.MinDivisionCountNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.TypeTextBox = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.UnitsComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.AlignmentComboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.UnitCaptionTextBox = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MaxDivisionCountNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MinSubDivisionCountNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MaxSubDivisionCountNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MinDivisionCountNumericUpDown)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ReferenceScaleTextBox
            // 
            this.ReferenceScaleTextBox.Enabled = false;
            this.ReferenceScaleTextBox.Location = new System.Drawing.Point(284, 7);
            this.ReferenceScaleTextBox.MaxLength = 15;
            this.ReferenceScaleTextBox.Name = "ReferenceScaleTextBox";
            this.ReferenceScaleTextBox.Size = new System.Drawing.Size(98, 20);
            this.ReferenceScaleTextBox.TabIndex = 3;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Controls.Add(this.FontNameComboBox);
            this.groupBox3.Controls.Add(this.BackgroundColorButton);
            this.groupBox3.Controls.Add(this.FontSizeComboBox);
            this.groupBox3.Controls.Add(this.BackgroundLabel);
            this.groupBox3.Controls.Add(this.SymbolColorButton);
            this.groupBox3.Location = new System.Drawing.Point(9, 203);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(382, 52);
            this.groupBox3.TabIndex = 6;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Symbol Selection";
            // 
            // label13
            // 
            this.label13.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(6, 22);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(28, 13);
            this.label13.TabIndex = 0;
            this.label13.Text = "Font";
            // 
            // FontNameComboBox
            // 
            this.FontNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.FontNameComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.FontNameComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.FontNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.FontNameComboBox.FormattingEnabled = true;
            this.FontNameComboBox.Location = new System.Drawing.Point(40, 19);
            this.FontNameComboBox.Name = "FontNameComboBox";
            this.FontNameComboBox.Size = new System.Drawing.Size(119, 21);
            this.FontNameComboBox.TabIndex = 1;
            this.FontNameComboBox.TextChanged += new System.EventHandler(this.FontNameComboBox_TextChanged);
            // 
            // BackgroundColorButton
            // 
            this.BackgroundColorButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BackgroundColorButton.Location = new System.Drawing.Point(333, 16);
            this.BackgroundColorButton.Name = "BackgroundColorButton";
            this.BackgroundColorButton.Size = new System.Drawing.Size(40, 25);
            this.BackgroundColorButton.TabIndex = 5;
            this.BackgroundColorButton.UseVisualStyleBackColor = true;
            this.BackgroundColorButton.Click += new System.EventHandler(this.BackgroundColorButton_Click);
            this.BackgroundColorButton.Paint += new System.Windows.Forms.PaintEventHandler(this.BackgroundColorButton_Paint);
            // 
            // FontSizeComboBox
            // 
            this.FontSizeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.FontSizeComboBox.FormattingEnabled = true;
            this.FontSizeComboBox.Location = new System.Drawing.Point(167, 19);
            this.FontSizeComboBox.MaximumSize = new System.Drawing.Size(43, 0);
            this.FontSizeComboBox.MinimumSize = new System.Drawing.Size(43, 0);
            this.FontSizeComboBox.Name = "FontSizeComboBox";
            this.FontSizeComboBox.Size = new System.Drawing.Size(43, 21);
            this.FontSizeComboBox.TabIndex = 2;
            this.FontSizeComboBox.TextChanged += new System.EventHandler(this.FontSizeComboBox_TextChanged);
            // 
            // BackgroundLabel
            // 
            this.BackgroundLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BackgroundLabel.AutoSize = true;
            this.BackgroundLabel.Location = new System.Drawing.Point(262, 22);
            this.BackgroundLabel.Name = "BackgroundLabel";
            this.BackgroundLabel.Size = new System.Drawing.Size(65, 13);
            this.BackgroundLabel.TabIndex = 4;
            this.BackgroundLabel.Text = "Background";
            // 
            // SymbolColorButton
            // 
            this.SymbolColorButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.SymbolColorButton.Location = new System.Drawing.Point(216, 16);
            this.SymbolColorButton.MaximumSize = new System.Drawing.Size(40, 25);
            this.SymbolColorButton.MinimumSize = new System.Drawing.Size(40, 25);
            this.SymbolColorButton.Name = "SymbolColorButton";
            this.SymbolColorButton.Size = new System.Drawing.Size(40, 25);
            this.SymbolColorButton.TabIndex = 3;
            this.SymbolColorButton.UseVisualStyleBackColor = true;
            this.SymbolColorButton.Click += new System.EventHandler(this.SymbolColorButton_Click);
            this.SymbolColorButton.Paint += new System.Windows.Forms.PaintEventHandler(this.ColorButton_Paint);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(191, 10);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(87, 13);
            this.label8.TabIndex = 2;
            this.label8.Text = "Reference Scale";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.MaxDivisionCountNumericUpDown);
            this.groupBox2.Controls.Add(this.MinDivisionWidthTextBox);
            this.groupBox2.Controls.Add(this.MaxDivisionWidthTextBox);
            this.groupBox2.Controls.Add(this.MinSubDivisionCountNumericUpDown);
            this.groupBox2.Controls.Add(this.MaxSubDivisionCountNumericUpDown);
            this.groupBox2.Controls.Add(this.MinDivisionCountNumericUpDown);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Location = new System.Drawing.Point(9, 33);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(382, 91);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Divisions";
            // 
            // MaxDivisionCountNumericUpDown
            // 
            this.MaxDivisionCountNumericUpDown.Location = new System.Drawing.Point(45, 34);
            this.MaxDivisionCountNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.MaxDivisionCountNumericUpDown.Name = "MaxDivisionCountNumericUpDown";
            this.MaxDivisionCountNumericUpDown.Size = new System.Drawing.Size(90, 20);
            this.MaxDivisionCountNumericUpDown.TabIndex = 4;
            this.MaxDivisionCountNumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.MaxDivisionCountNumericUpDown.ValueChanged += new System.EventHandler(this.MaxDivisionCountNumericUpDown_ValueChanged);
            // 
            // MinDivisionWidthTextBox
            // 
            this.MinDivisionWidthTextBox.Location = new System.Drawing.Point(141, 60);
            this.MinDivisionWidthTextBox.MaxLength = 15;
            this.MinDivisionWidthTextBox.Name = "MinDivisionWidthTextBox";
            this.MinDivisionWidthTextBox.Size = new System.Drawing.Size(128, 20);
            this.MinDivisionWidthTextBox.TabIndex = 9;
            this.MinDivisionWidthTextBox.TextChanged += new System.EventHandler(this.MinDivisionWidthTextBox_TextChanged);
            this.MinDivisionWidthTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.WidthTextBox_KeyPress);
            // 
            // MaxDivisionWidthTextBox
            // 
            this.MaxDivisionWidthTextBox.Location = new System.Drawing.Point(141, 34);
            this.MaxDivisionWidthTextBox.MaxLength = 15;
            this.MaxDivisionWidthTextBox.Name = "MaxDivisionWidthTextBox";
            this.MaxDivisionWidthTextBox.Size = new System.Drawing.Size(128, 20);
            this.MaxDivisionWidthTextBox.TabIndex = 5;
            this.MaxDivisionWidthTextBox.TextChanged += new System.EventHandler(this.MaxDivisionWidthTextBox_TextChanged);
            this.MaxDivisionWidthTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.WidthTextBox_KeyPress);
            // 
            // MinSubDivisionCountNumericUpDown
            // 
            this.MinSubDivisionCountNumericUpDown.Location = new System.Drawing.Point(275, 60);
            this.MinSubDivisionCountNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.MinSubDivisionCountNumericUpDown.Name = "MinSubDivisionCountNumericUpDown";
            this.MinSubDivisionCountNumericUpDown.Size = new System.Drawing.Size(98, 20);
            this.MinSubDivisionCountNumericUpDown.TabIndex = 10;
            this.MinSubDivisionCountNumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.MinSubDivisionCountNumericUpDown.ValueChanged += new System.EventHandler(this.MinSubDivisionCountNumericUpDown_ValueChanged);
            // 
            // MaxSubDivisionCountNumericUpDown
            // 
            this.MaxSubDivisionCountNumericUpDown.Location = new System.Drawing.Point(275, 34);
            this.MaxSubDivisionCountNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.MaxSubDivisionCountNumericUpDown.Name = "MaxSubDivisionCountNumericUpDown";
            this.MaxSubDivisionCountNumericUpDown.Size = new System.Drawing.Size(98, 20);
            this.MaxSubDivisionCountNumericUpDown.TabIndex = 6;
            this.MaxSubDivisionCountNumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.MaxSubDivisionCountNumericUpDown.ValueChanged += new System.EventHandler(this.MaxSubDivisionCountNumericUpDown_ValueChanged);
            // 
            // MinDivisionCountNumericUpDown
            // 
            this.MinDivisionCountNumericUpDown.Location = new System.Drawing.Point(45, 60);
            this.MinDivisionCountNumericUpDown.Name = "MinDivisionCountNumericUpDown";
            this.MinDivisionCountNumericUpDown.Size = new System.Drawing.Size(90, 20);
            this.MinDivisionCountNumericUpDown.TabIndex = 8;
            this.MinDivisionCountNumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.MinDivisionCountNumericUpDown.ValueChanged += new System.EventHandler(this.MinDivisionCountNumericUpDown_ValueChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(272, 17);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(66, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "Subdivisions";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 36);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(33, 13);
            this.label10.TabIndex = 3;
            this.label10.Text = "Major";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(138, 17);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(34, 13);
            this.label7.TabIndex = 1;
            this.label7.Text = "Value";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 62);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(33, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Minor";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(43, 17);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(49, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Divisions";
            // 
            // TypeTextBox
            // 
            this.TypeTextBox.Enabled = false;
            this.TypeTextBox.Location = new System.Drawing.Point(55, 7);
            this.TypeTextBox.MaxLength = 15;
            this.TypeTextBox.Name = "TypeTextBox";
            this.TypeTextBox.Size = new System.Drawing.Size(89, 20);
            this.TypeTextBox.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.UnitsComboBox);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.AlignmentComboBox);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.UnitCaptionTextBox);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Location = new System.Drawing.Point(9, 130);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(382, 67);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Format";
            // 
            // UnitsComboBox
            // 
            this.UnitsComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.UnitsComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.UnitsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.UnitsComboBox.FormattingEnabled = true;
            this.UnitsComboBox.Location = new System.Drawing.Point(9, 34);
            this.UnitsComboBox.Name = "UnitsComboBox";
            this.UnitsComboBox.Size = new System.Drawing.Size(126, 21);
            this.UnitsComboBox.TabIndex = 1;
            this.UnitsComboBox.TextChanged += new System.EventHandler(this.UnitsComboBox_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(138, 17);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Unit Caption";
            // 
            // AlignmentComboBox
            // 
            this.AlignmentComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.AlignmentComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.AlignmentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.AlignmentComboBox.FormattingEnabled = true;
            this.AlignmentComboBox.Location = new System.Drawing.Point(275, 34);
            this.AlignmentComboBox.Name = "AlignmentComboBox";
            this.AlignmentComboBox.Size = new System.Drawing.Size(98, 21);
            this.AlignmentComboBox.TabIndex = 5;
            this.AlignmentComboBox.SelectedIndexChanged += new System.EventHandler(this.AlignmentComboBox_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(272, 17);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Alignment";
            // 
            // UnitCaptionTextBox
            // 
            this.UnitCaptionTextBox.Location = new System.Drawing.Point(141, 34);
            this.UnitCaptionTextBox.MaxLength = 100;
            this.UnitCaptionTextBox.Name = "UnitCaptionTextBox";
            this.UnitCaptionTextBox.Size = new System.Drawing.Size(128, 20);
            this.UnitCaptionTextBox.TabIndex = 3;
            this.UnitCaptionTextBox.TextChanged += new System.EventHandler(this.UnitCaptionTextBox_TextChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 17);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(31, 13);
            this.label9.TabIndex = 0;
            this.label9.Text = "Units";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(31, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Type";
            // 
            // GTEScaleBarUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ReferenceScaleTextBox);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.TypeTextBox);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Name = "GTEScaleBarUserControl";
            this.Size = new System.Drawing.Size(397, 262);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MaxDivisionCountNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MinSubDivisionCountNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MaxSubDivisionCountNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MinDivisionCountNumericUpDown)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox ReferenceScaleTextBox;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button SymbolColorButton;
        private System.Windows.Forms.ComboBox FontSizeComboBox;
        private System.Windows.Forms.ComboBox FontNameComboBox;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox MinDivisionWidthTextBox;
        private System.Windows.Forms.TextBox MaxDivisionWidthTextBox;
        private System.Windows.Forms.NumericUpDown MinSubDivisionCountNumericUpDown;
        private System.Windows.Forms.NumericUpDown MaxSubDivisionCountNumericUpDown;
        private System.Windows.Forms.NumericUpDown MinDivisionCountNumericUpDown;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox TypeTextBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox UnitsComboBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox AlignmentComboBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox UnitCaptionTextBox;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown MaxDivisionCountNumericUpDown;
        private System.Windows.Forms.Button BackgroundColorButton;
        private System.Windows.Forms.Label BackgroundLabel;
    }
}
