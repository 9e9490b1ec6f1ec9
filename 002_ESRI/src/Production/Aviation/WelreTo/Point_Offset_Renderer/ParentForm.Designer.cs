using System;
using System.Windows.Forms;

namespace ESRI.Production.Aviation.WelreTo.Point_Offset_Renderer
{
    public partial class ParentForm
    {

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private GroupBox groupBox1;
        private TableLayoutPanel tableLayoutPanel2;
        private Label label5;
        private Label label1;
        private Label label4;
        private Label label2;
        private Label label3;
        private Label label6;
        private Label label7;
        private Label label8;
        private ComboBox cboNavaids;
        private ComboBox cboRenderField;
        private TextBox txtCoicidentalRadius;
        private TextBox txtOffsetRadius;
        private TextBox txtOffset;
        private TableLayoutPanel tableLayoutPanel3;
        private GroupBox groupBox2;
        private CheckBox chkSave;
        private CheckBox chkUpdate;
        private TableLayoutPanel tableLayoutPanel4;
        private ComboBox cboRotation;
        private TableLayoutPanel tableLayoutPanel5;
        private Button cmdResetCache;
        private Label label9;
        private TableLayoutPanel tableLayoutPanel7;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(ParentForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.txtOffset = new System.Windows.Forms.TextBox();
            this.cboRenderField = new System.Windows.Forms.ComboBox();
            this.txtOffsetRadius = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtCoicidentalRadius = new System.Windows.Forms.TextBox();
            this.cboNavaids = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.chkSave = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.cboRotation = new System.Windows.Forms.ComboBox();
            this.chkUpdate = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.cmdResetCache = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tableLayoutPanel2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.txtOffset, 2, 3);
            this.tableLayoutPanel2.Controls.Add(this.cboRenderField, 2, 4);
            this.tableLayoutPanel2.Controls.Add(this.txtOffsetRadius, 2, 2);
            this.tableLayoutPanel2.Controls.Add(this.label5, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.txtCoicidentalRadius, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.cboNavaids, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.label4, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.label6, 3, 1);
            this.tableLayoutPanel2.Controls.Add(this.label7, 3, 2);
            this.tableLayoutPanel2.Controls.Add(this.label8, 3, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // txtOffset
            // 
            resources.ApplyResources(this.txtOffset, "txtOffset");
            this.txtOffset.Name = "txtOffset";
            this.txtOffset.TextChanged += new System.EventHandler(this.txtOffset_TextChanged);
            // 
            // cboRenderField
            // 
            this.tableLayoutPanel2.SetColumnSpan(this.cboRenderField, 2);
            resources.ApplyResources(this.cboRenderField, "cboRenderField");
            this.cboRenderField.FormattingEnabled = true;
            this.cboRenderField.Name = "cboRenderField";
            this.cboRenderField.SelectedIndexChanged += new System.EventHandler(this.cboRenderField_SelectedIndexChanged);
            // 
            // txtOffsetRadius
            // 
            resources.ApplyResources(this.txtOffsetRadius, "txtOffsetRadius");
            this.txtOffsetRadius.Name = "txtOffsetRadius";
            this.txtOffsetRadius.TextChanged += new System.EventHandler(this.txtOffsetRadius_TextChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.tableLayoutPanel2.SetColumnSpan(this.label5, 2);
            this.label5.Name = "label5";
            // 
            // txtCoicidentalRadius
            // 
            resources.ApplyResources(this.txtCoicidentalRadius, "txtCoicidentalRadius");
            this.txtCoicidentalRadius.Name = "txtCoicidentalRadius";
            this.txtCoicidentalRadius.TextChanged += new System.EventHandler(this.txtCoicidentalRadius_TextChanged);
            // 
            // cboNavaids
            // 
            this.tableLayoutPanel2.SetColumnSpan(this.cboNavaids, 2);
            resources.ApplyResources(this.cboNavaids, "cboNavaids");
            this.cboNavaids.FormattingEnabled = true;
            this.cboNavaids.Name = "cboNavaids";
            this.cboNavaids.SelectedIndexChanged += new System.EventHandler(this.cboNavaids_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.tableLayoutPanel2.SetColumnSpan(this.label1, 2);
            this.label1.Name = "label1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.tableLayoutPanel2.SetColumnSpan(this.label4, 2);
            this.label4.Name = "label4";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.tableLayoutPanel2.SetColumnSpan(this.label2, 2);
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.tableLayoutPanel2.SetColumnSpan(this.label3, 2);
            this.label3.Name = "label3";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.chkSave, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.groupBox2, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.chkUpdate, 0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // chkSave
            // 
            resources.ApplyResources(this.chkSave, "chkSave");
            this.chkSave.Name = "chkSave";
            this.chkSave.UseVisualStyleBackColor = true;
            this.chkSave.CheckStateChanged += new System.EventHandler(this.chkSave_CheckStateChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tableLayoutPanel4);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.tableLayoutPanel3.SetRowSpan(this.groupBox2, 2);
            this.groupBox2.TabStop = false;
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.cboRotation, 0, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // cboRotation
            // 
            resources.ApplyResources(this.cboRotation, "cboRotation");
            this.cboRotation.FormattingEnabled = true;
            this.cboRotation.Name = "cboRotation";
            this.cboRotation.SelectedIndexChanged += new System.EventHandler(this.cboRotation_SelectedIndexChanged);
            // 
            // chkUpdate
            // 
            resources.ApplyResources(this.chkUpdate, "chkUpdate");
            this.chkUpdate.Name = "chkUpdate";
            this.chkUpdate.UseVisualStyleBackColor = true;
            this.chkUpdate.CheckStateChanged += new System.EventHandler(this.chkUpdate_CheckStateChanged);
            // 
            // tableLayoutPanel5
            // 
            resources.ApplyResources(this.tableLayoutPanel5, "tableLayoutPanel5");
            this.tableLayoutPanel5.Controls.Add(this.cmdResetCache, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.label9, 1, 0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            // 
            // cmdResetCache
            // 
            resources.ApplyResources(this.cmdResetCache, "cmdResetCache");
            this.cmdResetCache.Name = "cmdResetCache";
            this.cmdResetCache.UseVisualStyleBackColor = true;
            this.cmdResetCache.Click += new System.EventHandler(this.cmdResetCache_Click);
            // 
            // label9
            // 
            this.label9.AllowDrop = true;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            this.tableLayoutPanel5.SetRowSpan(this.label9, 2);
            // 
            // tableLayoutPanel7
            // 
            resources.ApplyResources(this.tableLayoutPanel7, "tableLayoutPanel7");
            this.tableLayoutPanel7.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.tableLayoutPanel7.Controls.Add(this.tableLayoutPanel3, 0, 1);
            this.tableLayoutPanel7.Controls.Add(this.tableLayoutPanel5, 0, 2);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            // 
            // ParentForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel7);
            this.Name = "ParentForm";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.tableLayoutPanel7.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
