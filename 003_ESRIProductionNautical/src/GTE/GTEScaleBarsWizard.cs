/*
 * Shows the scale-bar settings in a fixed-size wizard dialog with a single page. The constructor
 * builds the layout, sets the title, and hands the settings, reference scale and alignment choices
 * to one GTEScaleBarsWizardPage added through AddPage.
 */
#region

using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.Production.Nautical.Controls;
using ESRI.Production.Nautical.Properties;

#endregion

namespace ESRI.Production.Nautical.GTE
{
    public class GTEScaleBarsWizard : BaseWizardSheet
    {
        private System.ComponentModel.IContainer components;
        private WizardButtonPanel wizardButtonPanel1;
        private ControlPane controlPane1;

        public GTEScaleBarsWizard(GTEScaleBarSettings oGteScaleBarSettings, GTEScaleBarStyleSettings oGteScaleBarStyleSettings, double dReferenceScale,
 List<KeyValuePair<GTEScaleBarAlignment, string>> oGteScaleBarAlignments)
        {
            InitializeComponent();

            // Set the title
            Title = Resources.GteScaleBarWizardCaption;

            // Add the pages
            GTEScaleBarsWizardPage oGTEScaleBarsWizardPage = new GTEScaleBarsWizardPage(oGteScaleBarSettings, oGteScaleBarStyleSettings, dReferenceScale, oGteScaleBarAlignments);
            AddPage(oGTEScaleBarsWizardPage);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The fixed border and equal minimum and maximum sizes keep the dialog at 410 by 350.
        /// </summary>
        private void InitializeComponent()
        {
            this.wizardButtonPanel1 = new WizardButtonPanel();
            this.controlPane1 = new ControlPane();
            this.SuspendLayout();
            // 
            // wizardButtonPanel1
            // 
            this.wizardButtonPanel1.Location = new System.Drawing.Point(-59, 273);
            this.wizardButtonPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.wizardButtonPanel1.MaximumSize = new System.Drawing.Size(459, 44);
            this.wizardButtonPanel1.MinimumSize = new System.Drawing.Size(459, 44);
            this.wizardButtonPanel1.Name = "wizardButtonPanel1";
            this.wizardButtonPanel1.Size = new System.Drawing.Size(459, 44);
            this.wizardButtonPanel1.TabIndex = 0;
            // 
            // controlPane1
            // 
            this.controlPane1.Dock = System.Windows.Forms.DockStyle.Top;
            this.controlPane1.Location = new System.Drawing.Point(0, 0);
            this.controlPane1.Name = "controlPane1";
            this.controlPane1.Size = new System.Drawing.Size(394, 270);
            this.controlPane1.TabIndex = 1;
            // 
            // GTEScaleBarsWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(394, 312);
            this.Controls.Add(this.controlPane1);
            this.Controls.Add(this.wizardButtonPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximumSize = new System.Drawing.Size(410, 350);
            this.MinimumSize = new System.Drawing.Size(410, 350);
            this.Name = "GTEScaleBarsWizard";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "GTEScaleBarsWizard";
            this.ResumeLayout(false);
        }
    }
}
