using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;

using ESRI.Production.Desktop.Utilities;
using ESRI.Production.Nautical.Common;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.Production.Nautical.Utilities;

using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Output;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Controls;
using ESRI.Production.Nautical.Engine;

namespace ESRI.Production.Nautical.Dialogs
{
    /// <summary>
    /// Production wizard for creating a Nautical solution product.
    /// </summary>
    [Guid("E28D720B-1760-48E5-B0F5-7CCF148FD91E")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ESRI.Production.Nautical.Dialogs.NewProductWizard")]
    [ComVisible(true)]
    public class NewProductWizard : BannerWizardSheet, IDialog, INewProductWizard, IDisposable
    {
        // Nautical Entry Properties
        private INauticalEntryProperties m_ipNauticalEntryProperties;

        // Wizard page objects
        private NewProductOverviewPage m_oNewProductOverviewPage;
        private NewProductS57ProductNameDefinitionPage m_oNewProductS57ProductNameDefinitionPage;
        private NewChartProductOnlyMetadataPage m_oNewChartProductOnlyMetadataPage;
        private ChartPanelCreationPage m_oChartPanelCreationPage;
        private NewProductMetadataAndCompScalePage m_oNewProductMetadataPage;
        private NewProductAOISelectionPage m_oNewProductAOISelectionPage;
        private NewProductSummaryPage m_oNewProductSummaryPage;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Access to the solution's nautical entry properties.
        /// </summary>
        public INauticalEntryProperties NauticalEntryProperties
        {
            get
            {
                return m_ipNauticalEntryProperties;
            }
        }

        /// <summary>
        /// Public constructor for NewProductWizard class
        /// </summary>
        public NewProductWizard()
        {
            // A tool-window border keeps the wizard out of the taskbar and off the Alt+Tab list,
            // matching ShowInTaskbar below.
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
        }

        /// <summary>
        /// Destructor for NewProductWizard class.
        /// </summary>
        ~NewProductWizard()
        {
            // Called from the finalizer with false, so only unmanaged cleanup in the base runs;
            // the page fields are left to their own finalizers.
            Dispose(false);
        }
        
        /// <summary>
        /// Determines if the dialog was canceled or not.
        /// </summary>
        bool IDialog.WasCanceled
        {
            get
            {
                return WasCanceled;
            }
        }
        /// <summary>
        /// Displays the dialog with a modal mode.
        /// </summary>
        /// <param name="hWndParent">Handle of parent.</param>
        void IDialog.DoModal(int hWndParent)
        {
            // A zero handle means no owner window, so the dialog is shown unowned.
            if (hWndParent == 0)
            {
                ShowDialog();
            }
            else
            {
                // The raw handle is wrapped so it can serve as the owner window for ShowDialog.
                WindowWrapper windowWrapper = new WindowWrapper(new System.IntPtr(
                    hWndParent));
                ShowDialog(windowWrapper);
            }
        }
        /// <summary>
        /// Displays the dialog with a modeless mode.
        /// </summary>
        void IDialog.DoModeless()
        {
            base.Show();
        }
        /// <summary>
        /// Indicates the caption text of the dialog.
        /// </summary>
        string IDialog.DialogText
        {
            get
            {
                return this.Text;
            }
            set
            {
                this.Text = value;
            }
        }

        /// <summary>
        /// Initializes NewProductWizard.
        /// </summary>
        /// <param name="ipApp">AppRef of the calling Application</param>
        /// <param name="hWnd">Handle of the calling Application window.</param>
        /// <param name="ipNauticalEntryProperties">NauticalEntryProperties of the solution.</param>
        /// <returns>Success of initializtion</returns>
        public bool Initialize(
            AppRef ipApp, int hWnd, INauticalEntryProperties ipNauticalEntryProperties)
        {
            m_ipNauticalEntryProperties = ipNauticalEntryProperties;

            ((IDialog)this).DialogText = Properties.Resources.NPWTitle;

            // Create our pages.

            // Always have an Overview page on our wizard
            m_oNewProductOverviewPage = new NewProductOverviewPage();

            // Always have a Summary page on our wizard
            m_oNewProductSummaryPage = new NewProductSummaryPage();

            // Now determine if the task is for an S57 or a Chart solution
            bool bNPWOverviewPage = false;

            IPropertyManager ipPropertyManager = new PropertyManagerClass();

            // Only CSType and CSIType get the chart metadata and panel pages; every other solution
            // type falls to the S57 branch, so a new chart-like type must be added here and in the
            // overview page checkbox handler alike.
            if (m_ipNauticalEntryProperties.Metadata.SolutionType ==
                NauticalSolutionType.CSType ||
                m_ipNauticalEntryProperties.Metadata.SolutionType ==
                NauticalSolutionType.CSIType)
            {
                // Check to see if this Computed Scale/Chart Panel solution wants to hide
                // the New Product Wizard's OverviewPage

                if (ipPropertyManager.DoesPropertyExist(
                    Constants.PM_PROJECT_NAUTICAL_PROPERTIES,
                    Constants.PM_PROPERTY_HIDE_CHART_NPW_OVERVIEW_PAGE))
                {
                    // The stored flag means "hide", so true skips the overview page; when the
                    // property is absent the page is shown.
                    bNPWOverviewPage = (bool)ipPropertyManager.GetBooleanProperty(
                        Constants.PM_PROJECT_NAUTICAL_PROPERTIES,
                        Constants.PM_PROPERTY_HIDE_CHART_NPW_OVERVIEW_PAGE);
                }

                // The overview page is added before the product pages so it opens the wizard, and
                // is skipped only when the project setting asked to hide it.
                if (bNPWOverviewPage == false)
                    this.AddPage(m_oNewProductOverviewPage);
                
                // Create our Computed Scale/Chart Panel Pages
                m_oNewChartProductOnlyMetadataPage = new NewChartProductOnlyMetadataPage();
                // The panel page needs the application and window handle passed to Initialize,
                // which is why the pages are built here rather than in the constructor.
                m_oChartPanelCreationPage = new ChartPanelCreationPage(ipApp, hWnd,
                    m_ipNauticalEntryProperties);

                // Now add our Computed Scale/Chart Panel Pages to the wizard.
                this.AddPage(m_oNewChartProductOnlyMetadataPage);
                // Pages are shown in the order added: metadata first, then panel creation, then
                // the summary added after the branch.
                this.AddPage(m_oChartPanelCreationPage);
            }
            else
            {
                // Check to see if this S57 solution wants to hide
                // the New Product Wizard's OverviewPage

                if (ipPropertyManager.DoesPropertyExist(
                    Constants.PM_PROJECT_NAUTICAL_PROPERTIES,
                    Constants.PM_PROPERTY_HIDE_S57_NPW_OVERVIEW_PAGE))
                {
                    bNPWOverviewPage = (bool)ipPropertyManager.GetBooleanProperty(
                        Constants.PM_PROJECT_NAUTICAL_PROPERTIES,
                        Constants.PM_PROPERTY_HIDE_S57_NPW_OVERVIEW_PAGE);
                }

                if (bNPWOverviewPage == false)
                    this.AddPage(m_oNewProductOverviewPage);

                // An instance must be chosen in order to get the metadata
                // out of the cache.  So we get that instance here.
                string sInstanceId =
                    ((object)(((IInstanceMetadataManager)
                    m_ipNauticalEntryProperties.Metadata).GetAllInstanceMetadata().Next()
                    as IInstanceCommonMetadata).InstanceID.Value).ToString();

                // Create S57 pages.  No scale page here.
                m_oNewProductAOISelectionPage = new NewProductAOISelectionPage(
                    sInstanceId, m_ipNauticalEntryProperties);
                m_oNewProductS57ProductNameDefinitionPage =
                    new NewProductS57ProductNameDefinitionPage();

                INauticalMetadata ipMetadata = 
                    ((IInstanceMetadataManager)
                    m_ipNauticalEntryProperties.Metadata).GetAllInstanceMetadata().Next();

                m_oNewProductMetadataPage =
                    new NewProductMetadataAndCompScalePage(m_ipNauticalEntryProperties, ipMetadata);

                // Now add S57 pages to the wizard.
                this.AddPage(m_oNewProductAOISelectionPage);
                // Order here is area, product name, then metadata, matching the bullet list shown
                // on the overview page.
                this.AddPage(m_oNewProductS57ProductNameDefinitionPage);
                this.AddPage(m_oNewProductMetadataPage);
            }

            // Add the Summary page now that the Computed Scale/Chart Panel Pages or the
            // S57 Pages have been added.
            this.AddPage(m_oNewProductSummaryPage);

            // Always returns true; any failure surfaces as an exception instead.
            return true;
        }

        #region IDisposable Members

        void IDisposable.Dispose()
        {
            Dispose(true);
        }

        #endregion

        protected override void Dispose(
            bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Only pages created on this run are non-null, so each is checked before disposal; the
            // chart panel creation page is not disposed here.
            if (disposing)
            {
                // dispose managed resources
                if (m_oNewProductAOISelectionPage != null)
                {
                    m_oNewProductAOISelectionPage.Dispose();
                    m_oNewProductAOISelectionPage = null;
                }

                if (m_oNewChartProductOnlyMetadataPage != null)
                {
                    m_oNewChartProductOnlyMetadataPage.Dispose();
                    m_oNewChartProductOnlyMetadataPage = null;
                }

                if (m_oNewProductMetadataPage != null)
                {
                    m_oNewProductMetadataPage.Dispose();
                    m_oNewProductMetadataPage = null;
                }

                if (m_oNewProductOverviewPage != null)
                {
                    m_oNewProductOverviewPage.Dispose();
                    m_oNewProductOverviewPage = null;
                }

                if (m_oNewProductS57ProductNameDefinitionPage != null)
                {
                    m_oNewProductS57ProductNameDefinitionPage.Dispose();
                    m_oNewProductS57ProductNameDefinitionPage = null;
                }

                if (m_oNewProductSummaryPage != null)
                {
                    m_oNewProductSummaryPage.Dispose();
                    m_oNewProductSummaryPage = null;
                }

                // Suppresses the finalizer only after an explicit dispose, so Dispose(false) is
                // not run a second time.
                System.GC.SuppressFinalize(this);           // remove me from finalization queue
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NewProductWizard));

            this.SuspendLayout();

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            
            HelpButton = false;
            this.Name = "NewProductWizard";
            this.ResumeLayout(false);
        }

        #endregion
    }

}
