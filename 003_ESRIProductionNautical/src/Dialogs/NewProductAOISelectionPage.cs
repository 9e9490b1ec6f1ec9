/*
 * Wizard page where the user picks area-of-interest features on a map for one product instance.
 * The first activation looks up the AOI feature class for the entry's catalog class. If that class
 * is missing or empty, the page shows a message and disables every wizard button; otherwise it
 * loads a base map and the AOI layer and zooms to the AOIs. On Next, every selected feature must
 * carry the use-data field, at least one must have use data set, and chart and NPP products allow
 * only one. The selection becomes AOI objects tagged with the instance ID, which are written to
 * the shared entry properties. RefreshSelectedAOI lets the host wizard reselect this instance's
 * AOI after it restores the AOI set.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Security.AccessControl;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.OutputUI;
using ESRI.ArcGIS.Output;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Controls;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Geoprocessor;
using ESRI.ArcGIS.esriSystem;

using ESRI.Production;
using ESRI.Production.Engine;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Controls;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Dialogs
{
    public class NewProductAOISelectionPage : WizardPage, IDisposable
    {
        #region WinDLL Import
        /// <summary>
        /// Win32 call, used with GW_ENABLEDPOPUP to find the enabled popup window owned by the
        /// wizard window, which the Next and Back handlers then hide.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetWindow(
             IntPtr handleWindow,
             uint uCmd);

        const uint GW_ENABLEDPOPUP = 6;

        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        const int SW_HIDE = 0;
        #endregion

        #region Instance Variables

        /// <summary>
        /// False until the first SetActive has built the map; later activations only reapply the
        /// stored buttons.
        /// </summary>
        private bool m_bInitialized = false;
        /// <summary>
        /// Instance ID stamped on each AOI this page creates, and used to find this instance's AOIs
        /// in the shared set.
        /// </summary>
        private string m_sInstanceID;
        private INauticalEntryProperties m_ipNauticalEntryProperties;
        /// <summary>
        /// Buttons chosen during the first activation and reapplied on every later activation, so
        /// an empty AOI class keeps the wizard stopped.
        /// </summary>
        private WizardButtons m_oEnabledWizardButtons;
        /// <summary>
        /// The AOI layer in the map, which RefreshSelectedAOI selects features from.
        /// </summary>
        private ILayer m_ipAOILayer;
        /// <summary>
        /// Both layer files stay open while the page lives and are closed in Dispose.
        /// </summary>
        private ILayerFile m_ipBaseMapLayerFile;
        private ILayerFile m_ipAOILayerFile;

        private System.ComponentModel.IContainer components = null;
        private ESRI.ArcGIS.Controls.AxToolbarControl axToolbarControl1;
        private ESRI.ArcGIS.Controls.AxMapControl axMapControl1;
        private System.Windows.Forms.Label labelNoAOIFeaturesFound;
        private System.Windows.Forms.LinkLabel linkLabelAboutAOIs;
        #endregion

        #region Constructors and Destructors
        public NewProductAOISelectionPage(string sInstanceID, INauticalEntryProperties ipNauticalEntryProperties)
        {
            this.m_sInstanceID = sInstanceID;            
            m_ipNauticalEntryProperties = ipNauticalEntryProperties;

            this.Title = ESRI.Production.Nautical.Properties.Resources.NPWAOISelectionPageTitle;
            this.Subtitle = ESRI.Production.Nautical.Properties.Resources.NPWAOISelectionPageSubTitle;            
 
            InitializeComponent();

        }

        ~NewProductAOISelectionPage()
        {
            this.Dispose(false);
        }
        #endregion

        /// <summary>
        /// Selects on the map the feature of the first AOI tagged with this instance's ID, clearing
        /// any earlier selection; if no AOI matches, the map selection is left as it was.
        /// </summary>
        public void RefreshSelectedAOI()
        {
            if (m_ipNauticalEntryProperties.NauticalAOISet == null)
                return;

            m_ipNauticalEntryProperties.NauticalAOISet.Reset();
            INauticalAOI pRow = null;
            while ((pRow = m_ipNauticalEntryProperties.NauticalAOISet.Next() as INauticalAOI) != null)
            {
                if (pRow.PCatInstanceID == this.m_sInstanceID)
                {
                    IMap pMap = axMapControl1.ActiveView.FocusMap;
                    pMap.ClearSelection();
                    pMap.SelectFeature(m_ipAOILayer, pRow.Feature);
                    break;
                }
            }
        }

        #region Event Handlers
        private void AOISelectionPage_SetActive(object sender, CancelEventArgs e)
        {
            if (!m_bInitialized)
            {
                IMouseCursor hourglass = NauticalUtils.SetHourglassMouseCursor();
                IProductLibrary pDestProductLibrary = this.m_ipNauticalEntryProperties.ProductLibrary;
                IPCatEntry pPCatEntry = m_ipNauticalEntryProperties.PCatEntry;
                // Climbs parent entries until it reaches a catalog class entry, because the AOI
                // feature class is looked up per class.
                while (!(pPCatEntry is IPCatClass))
                {
                    pPCatEntry = pPCatEntry.ParentEntry;
                }

                IPCatClass pPCatClass = pPCatEntry as IPCatClass;
                INauticalEngineUtils ipNauticalEngineUtils = new NauticalEngineUtilsClass();
                IFeatureClass pAOIFC = null;

                // If the AOI feature class can't be retrieved, fall through to a null check
                // and show the No AOI found message instead of throwing
                try
                {
                    pAOIFC = ipNauticalEngineUtils.GetAOIFeatureClassForPCatClass(pDestProductLibrary, pPCatClass);

                }
                catch
                { }

                // A missing feature class is reported in an error box; the empty-class case below
                // gets no box, only the on-page label.
                if (pAOIFC == null)
                {
                    m_bInitialized = true;
                    
                    MessageBox.Show( Resources.AOIFeatureClassMissing,
                        Resources.AOIFeatureClassMissingCaption, 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // A missing or empty AOI class leaves no wizard buttons enabled, hides the map and
                // toolbar, and shows the label and help link instead.
                if (pAOIFC == null || pAOIFC.FeatureCount(new QueryFilterClass()) == 0)
                {
                    m_oEnabledWizardButtons = WizardButtons.None;
                    SetWizardButtons(m_oEnabledWizardButtons);
                    axMapControl1.Visible = false;
                    axToolbarControl1.Visible = false;
                    linkLabelAboutAOIs.Visible = true;
                    labelNoAOIFeaturesFound.Visible = true;
                }
                else
                {
                    // Back is offered only when a page comes before this one.
                    if (DoesPreviousPageExist())
                    {
                        m_oEnabledWizardButtons = WizardButtons.Back | WizardButtons.Next;
                    }
                    else
                    {
                        m_oEnabledWizardButtons = WizardButtons.Next;
                    }

                    SetWizardButtons(m_oEnabledWizardButtons);

                    // Both layer files are read from the default product XML folder under the
                    // production style directory.
                    string sStyleDirectory = ESRI.Production.Engine.ResourceUtilities.GetDirectoryPath(ESRI.Production.Engine.productionDirectoryPath.productionStyleDirectoryPath) +
                        "\\" + Constants.PRODUCT_XML_DEFAULT_DIRECTORY_PATH;

                    // Open the base map layer package
                    string sBaseMapFile = sStyleDirectory + "\\SelectAOIBaseMap.lpk";
                    m_ipBaseMapLayerFile = new LayerFileClass();
                    m_ipBaseMapLayerFile.Open(sBaseMapFile);

                    // make all feature layers unselectable
                    ICompositeLayer pCompositeLayer = m_ipBaseMapLayerFile.Layer as ICompositeLayer;
                    // Base map layers are made unselectable so clicks on the map can select only
                    // AOI features; each sublayer is treated as a feature layer.
                    for (int i = 0; i < pCompositeLayer.Count; i++)
                    {
                        (pCompositeLayer.get_Layer(i) as IFeatureLayer).Selectable = false;
                    }

                    axMapControl1.ActiveView.FocusMap.AddLayer(m_ipBaseMapLayerFile.Layer);

                    string sAOILayerFile = sStyleDirectory + "\\" + "NPW_AOI.lyr";
                    m_ipAOILayerFile = new LayerFileClass();
                    m_ipAOILayerFile.Open(sAOILayerFile);
                    (m_ipAOILayerFile.Layer as IFeatureLayer).FeatureClass = pAOIFC;
                    m_ipAOILayer = m_ipAOILayerFile.Layer;
                    axMapControl1.ActiveView.FocusMap.AddLayer(m_ipAOILayer);


                    // A recycling cursor works here because only each feature's extent is read
                    // before moving on; the envelope starts empty and grows by union to cover
                    // every AOI.
                    IFeatureCursor pFC = pAOIFC.Search(new QueryFilterClass(), true);
                    IFeature pF = pFC.NextFeature();
                    IEnvelope pEnve = new EnvelopeClass();
                    while (pF != null)
                    {
                        pEnve.Union(pF.Extent);
                        pF = pFC.NextFeature();
                    }

                    // The padding keeps the outermost AOIs off the edge of the map.
                    FixedZoomOutEnvelope(pEnve);

                    axMapControl1.ActiveView.Extent = pEnve;

                }


                m_bInitialized = true;

                Marshal.FinalReleaseComObject(hourglass);
                hourglass = null;
            }
            else
            {
                SetWizardButtons(m_oEnabledWizardButtons);
            }
        }

        /// <summary>
        /// Grows the envelope on all four sides by 20% of its larger side, so the padding is equal
        /// in X and Y. Example: a 100 by 40 envelope from (0,0) to (100,40) gets 20 on each side
        /// and becomes (-20,-20) to (120,60).
        /// </summary>
        private void FixedZoomOutEnvelope(IEnvelope ipEnvelope)
        {
            double lWidth = ipEnvelope.Width > ipEnvelope.Height ? ipEnvelope.Width : ipEnvelope.Height;

            double lZoomOutDistance = 0.2 * lWidth;

            ipEnvelope.XMax = ipEnvelope.XMax + lZoomOutDistance;
            ipEnvelope.XMin = ipEnvelope.XMin - lZoomOutDistance;
            ipEnvelope.YMax = ipEnvelope.YMax + lZoomOutDistance;
            ipEnvelope.YMin = ipEnvelope.YMin - lZoomOutDistance;
        }

        private void NewProductAOISelectionPage_Load(object sender, EventArgs e)
        {

        }

        private void NewProductAOISelectionPage_WizardNext(object sender, WizardPageEventArgs e)
        {
            // AOIs built from the current map selection are collected here before the shared set
            // is changed.
            ISet pNauticalAOISet = new SetClass();

            int iAIOUseDataCount = 0;
            int iAOICount = 0;

            ISelection pSelection = this.axMapControl1.ActiveView.FocusMap.FeatureSelection;
            IEnumFeatureSetup pEnumFeatureSetup = pSelection as IEnumFeatureSetup;
            IEnumFeature pEnumFeature = pSelection as IEnumFeature;

            pEnumFeature.Reset();
            IFeature pFeature = pEnumFeature.Next();

            // First pass: any selected feature that lacks the use-data field cancels Next before
            // anything is built.
            while (pFeature != null)
            {
                if (pFeature.Fields.FindField(Constants.HC_FIELD_PCAT_AOI_USE_DATA) < 0)
                {
                    MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.NonAOISelected,
                            ESRI.Production.Nautical.Properties.Resources.InvalidSelectionCaption,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                    return;
                }
                pFeature = pEnumFeature.Next();
            }

            // Asks the selection to return features with all fields, so the use-data value can be
            // read in the second pass.
            pEnumFeatureSetup.AllFields = true;

            pEnumFeature.Reset();
            pFeature = pEnumFeature.Next();

            // The field index is looked up once, on the first feature, and reused for every
            // feature. With nothing selected it stays -1 and the loop below does not run.
            int iUseDataFieldIndex = -1;
            if (pFeature != null)
                iUseDataFieldIndex = pFeature.Fields.FindField(Constants.HC_FIELD_PCAT_AOI_USE_DATA);

            while (pFeature != null)
            {
                iAOICount++;
                int iUseDataFieldValue = Convert.ToInt32(pFeature.get_Value(iUseDataFieldIndex));

                // Any nonzero value counts as use data, and the same rule sets UseData on the AOI.
                if (iUseDataFieldValue != 0)
                {
                    iAIOUseDataCount++;
                }

                INauticalAOI ipAOI = new NauticalAOIClass();
                ipAOI.Feature = pFeature;
                ipAOI.UseData = iUseDataFieldValue == 0 ? false : true;
                ipAOI.PCatInstanceID = this.m_sInstanceID;

                pNauticalAOISet.Add(ipAOI);
                
                pFeature = pEnumFeature.Next();
            }

            // Next is cancelled when nothing is selected or when every selected AOI has use data
            // zero. Example: three selected AOIs with values 0, 0 and 1 pass this check with a
            // count of 1.
            if (iAIOUseDataCount < 1)
            {
                System.Windows.Forms.MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.InvalidUseDataAOICount,
                    ESRI.Production.Nautical.Properties.Resources.InvalidSelectionCaption, 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }

            // Chart products allow only one AOI at a time.
            if (m_ipNauticalEntryProperties.ActiveWizardType == nauticalActiveWizardType.nauticalActiveWizardType_NPP ||
                m_ipNauticalEntryProperties.Metadata.SolutionType == nauticalProductionTypes.nautProductType)
            {
                // Continuing the example, a chart product with those three AOIs is still refused
                // here, because the count is 3.
                if (iAOICount > 1)
                {
                    System.Windows.Forms.MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.InvalidChartAOICount,
                        ESRI.Production.Nautical.Properties.Resources.InvalidSelectionCaption, 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                    return;
                }
            }          

            // For chart and NPP products the shared set can hold AOIs of other instances, so only
            // this instance's entry is replaced rather than the whole set.
            if ((m_ipNauticalEntryProperties.ActiveWizardType == nauticalActiveWizardType.nauticalActiveWizardType_NPP ||
                m_ipNauticalEntryProperties.Metadata.SolutionType == nauticalProductionTypes.nautProductType))
            {
                if (m_ipNauticalEntryProperties.NauticalAOISet == null)
                {
                    m_ipNauticalEntryProperties.NauticalAOISet = new SetClass();
                }
                else
                {
                    // Removes this instance's earlier AOIs, so going Back and then Next again
                    // swaps the AOI instead of adding a second one.
                    RemoveRelatedAOIs();
                }

                pNauticalAOISet.Reset();
                // The checks above leave exactly one AOI in the new set, and this line takes it.
                INauticalAOI pSelectedRow = pNauticalAOISet.Next() as INauticalAOI;

                m_ipNauticalEntryProperties.NauticalAOISet.Reset();
                INauticalAOI pTmpRow = m_ipNauticalEntryProperties.NauticalAOISet.Next() as INauticalAOI;
                while (pTmpRow != null)
                {
                    // The AOIs still in the set belong to other instances; selecting a feature one
                    // of them already uses, matched by object ID, cancels Next.
                    if (pTmpRow.Feature.OID == pSelectedRow.Feature.OID)
                    {
                        System.Windows.Forms.MessageBox.Show( Resources.SelectedAOIAlreadyUsed,
                            Resources.InvalidSelectionCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        e.Cancel = true;
                        return;
                    }
                    pTmpRow = m_ipNauticalEntryProperties.NauticalAOISet.Next() as INauticalAOI;
                }

                m_ipNauticalEntryProperties.NauticalAOISet.Add(pSelectedRow);
            }
            else
            {
                // Other product types replace the whole shared set with this selection.
                m_ipNauticalEntryProperties.NauticalAOISet = pNauticalAOISet;
            }

            // Hides the enabled popup window owned by the wizard before the page changes; the Back
            // handler does the same.
            ShowWindow(GetWindow(GetWizard().Handle, GW_ENABLEDPOPUP), SW_HIDE);
        }

        private void NewProductAOISelectionPage_WizardBack(object sender, WizardPageEventArgs e)
        {
            ShowWindow(GetWindow(GetWizard().Handle, GW_ENABLEDPOPUP), SW_HIDE);
        }

        /// <summary>
        /// Removes the AOIs that belong to this instance, so that the selected AOI
        /// can be added as the primary one.
        /// </summary>
        private void RemoveRelatedAOIs()
        {
            if (m_ipNauticalEntryProperties.NauticalAOISet == null)
                return;

            m_ipNauticalEntryProperties.NauticalAOISet.Reset();
            // Removing an element during enumeration restarts the scan: Reset and i = -1 make the
            // loop resume at index 0 against the new Count. Example: with [A other, B this, C
            // this], B is removed, the scan restarts, C is removed, and the loop stops with Count
            // 1.
            for (int i = 0; i < m_ipNauticalEntryProperties.NauticalAOISet.Count; i++)
            {
                INauticalAOI pRow = m_ipNauticalEntryProperties.NauticalAOISet.Next() as INauticalAOI;

                if (pRow.PCatInstanceID == this.m_sInstanceID)
                {
                    m_ipNauticalEntryProperties.NauticalAOISet.Remove(pRow);
                    m_ipNauticalEntryProperties.NauticalAOISet.Reset();
                    i = -1;
                }
            }
        }

        #endregion

        private void linkLabelAboutAOIs_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Builds the help file path under the product base directory, adding a backslash only
            // when one is missing, then opens a fixed topic in it through a file URL.
            string helpPath = ResourceUtilities.GetDirectoryPath(productionDirectoryPath.productionProductBaseDirectoryPath);

            if (!helpPath.EndsWith("\\")) helpPath = helpPath + @"\";

            // Nautical_Solution.chm
            helpPath = helpPath + @"help\Nautical_Solution.chm";

            const string topicFile = "010600000312000000.htm";
            string topic = "file://" + helpPath;
            Help.ShowHelp(this, topic, HelpNavigator.Topic, topicFile);
        }

        #region Dispose
        void IDisposable.Dispose()
        {
            this.Dispose(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            // On explicit disposal the map and toolbar controls are disposed and both layer files
            // are closed; the finalizer path skips this.
            if (disposing)
            {
                if (axMapControl1 != null)
                {
                    axMapControl1.Dispose();
                    axMapControl1 = null;
                }
                if (axToolbarControl1 != null)
                {
                    axToolbarControl1.Dispose();
                    axToolbarControl1 = null;
                }
                if (m_ipBaseMapLayerFile != null)
                {
                    m_ipBaseMapLayerFile.Close();
                    m_ipBaseMapLayerFile = null;
                }
                if (m_ipAOILayerFile != null)
                {
                    m_ipAOILayerFile.Close();
                    m_ipAOILayerFile = null;
                }

                GC.SuppressFinalize(this);
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewProductAOISelectionPage));
            this.axToolbarControl1 = new ESRI.ArcGIS.Controls.AxToolbarControl();
            this.axMapControl1 = new ESRI.ArcGIS.Controls.AxMapControl();
            this.labelNoAOIFeaturesFound = new System.Windows.Forms.Label();
            this.linkLabelAboutAOIs = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.axToolbarControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axMapControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // axToolbarControl1
            // 
            resources.ApplyResources(this.axToolbarControl1, "axToolbarControl1");
            this.axToolbarControl1.Name = "axToolbarControl1";
            this.axToolbarControl1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axToolbarControl1.OcxState")));
            // 
            // axMapControl1
            // 
            resources.ApplyResources(this.axMapControl1, "axMapControl1");
            this.axMapControl1.Name = "axMapControl1";
            this.axMapControl1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axMapControl1.OcxState")));
            // 
            // labelNoAOIFeaturesFound
            // 
            resources.ApplyResources(this.labelNoAOIFeaturesFound, "labelNoAOIFeaturesFound");
            this.labelNoAOIFeaturesFound.Name = "labelNoAOIFeaturesFound";
            // 
            // linkLabelAboutAOIs
            // 
            resources.ApplyResources(this.linkLabelAboutAOIs, "linkLabelAboutAOIs");
            this.linkLabelAboutAOIs.Name = "linkLabelAboutAOIs";
            this.linkLabelAboutAOIs.TabStop = true;
            this.linkLabelAboutAOIs.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelAboutAOIs_LinkClicked);
            // 
            // NewProductAOISelectionPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.linkLabelAboutAOIs);
            this.Controls.Add(this.labelNoAOIFeaturesFound);
            this.Controls.Add(this.axMapControl1);
            this.Controls.Add(this.axToolbarControl1);
            this.Name = "NewProductAOISelectionPage";
            this.SetActive += new System.ComponentModel.CancelEventHandler(this.AOISelectionPage_SetActive);
            this.WizardNext += new ESRI.Production.Nautical.Controls.WizardPageEventHandler(this.NewProductAOISelectionPage_WizardNext);
            this.WizardBack += new ESRI.Production.Nautical.Controls.WizardPageEventHandler(this.NewProductAOISelectionPage_WizardBack);
            this.Load += new System.EventHandler(this.NewProductAOISelectionPage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.axToolbarControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axMapControl1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
