/*
 * A wizard page that hosts one scale bar user control filling the page and passes it the scale bar
 * settings, style settings, reference scale and alignment choices the caller supplies. The
 * settings constructor must run InitializeComponent before InitSettings, because the control
 * exists only after that call. When the page loads, it asks for the Finish wizard button.
 */
using ESRI.Production.Nautical.Controls;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.Production.Nautical.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Display;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Output;

namespace ESRI.Production.Nautical.GTE
{
    /// <summary>
    /// Represents the GTE scale bar wizard page.
    /// </summary>
    [Guid("8A6B5488-1244-4CD3-8D96-B2E0DD032EB5")]
    public class GTEScaleBarsWizardPage : WizardPage
    {
        #region Constants

        private const int c_intMinFontSize = 2;
        private const int c_intMaxFontSize = 49;

        #endregion
        #region Fields

        private IContainer components;
        private ColorDialog colorDialog;
        private GTEScaleBarUserControl gteScaleBarUserControl;

        #endregion
        #region Constructors

        /// <summary>
        /// Builds the child controls but never calls InitSettings, so the control receives no
        /// settings.
        /// </summary>
        public GTEScaleBarsWizardPage()
        {
            InitializeComponent();
        }

        public GTEScaleBarsWizardPage(GTEScaleBarSettings oGteScaleBarSettings, GTEScaleBarStyleSettings oGteScaleBarStyleSettings,
            double dReferenceScale, List<KeyValuePair<GTEScaleBarAlignment, string>> oGteScaleBarAlignments)
        {
            InitializeComponent();
            // The page itself keeps no reference to these settings objects; only the control
            // receives them.
            gteScaleBarUserControl.InitSettings(oGteScaleBarSettings, oGteScaleBarStyleSettings, dReferenceScale,
                oGteScaleBarAlignments);
            // Title set here enables us to access the Resources
            Title = Resources.GteScaleBarWizardPageTitle;
            // Anchoring enables resizing of tab child controls on the Automatic Chart Generalization Properties dialog.
            Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        }

        #endregion
        #region Events

        private void GTEScaleBarsWizardPage_Load(object sender, EventArgs e)
        {
            // Runs on Load, after construction, so the button state is set once the page is shown.
            SetWizardButtons(WizardButtons.Finish);
        }

        #endregion Events
        #region Component Designer generated code

        /// <summary>
        /// The component container is disposed only on an explicit Dispose, not from a finalizer;
        /// base disposal always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout stays suspended while every control property is set, then resumes once without
        /// forcing a layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.colorDialog = new ColorDialog();
            this.gteScaleBarUserControl = new GTEScaleBarUserControl();
            this.SuspendLayout();
            // 
            // gteScaleBarUserControl
            // 
            this.gteScaleBarUserControl.Location = new System.Drawing.Point(0, 4);
            // Filled: under Mono a user control scaled by its font keeps the size its parent gave it.
            this.gteScaleBarUserControl.Dock = DockStyle.Fill;
            this.gteScaleBarUserControl.Name = "gteScaleBarUserControl";
            this.gteScaleBarUserControl.Size = new Size(393, 264);
            this.gteScaleBarUserControl.TabIndex = 0;
            // 
            // GTEScaleBarsWizardPage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gteScaleBarUserControl);
            this.Name = "GTEScaleBarsWizardPage";
            this.Size = new Size(397, 263);
            this.Tag = "INT2";
            this.Load += new EventHandler(this.GTEScaleBarsWizardPage_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
