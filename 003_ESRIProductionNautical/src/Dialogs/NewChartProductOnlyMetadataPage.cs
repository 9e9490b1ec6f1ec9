/*
 * Wizard page that shows and checks the metadata of a new chart product. On load it takes the
 * shared entry properties from its host wizard and requires the solution type to be the chart
 * product type. It then presets the creation type to the new-cell value and the published flag to
 * false. Each time the page is entered it fills the metadata grid, unless the previous Next was
 * refused. Next is refused while the grid reports invalid items or the edition is zero, and that
 * refusal sets a flag that the following Enter consumes.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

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

using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Controls;
using ESRI.Production.Engine;
using ESRI.Production;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Dialogs
{
    [System.Runtime.InteropServices.Guid("83548028-8BB3-4F8A-828E-C2404C90F2D4")]
    public class NewChartProductOnlyMetadataPage : WizardPage
    {
        #region InstanceVariables
        /// <summary>
        /// Engine helper, used only to ask whether BSB is enabled for the catalog entry when the
        /// grid is filled.
        /// </summary>
        private INauticalEngineUtils m_ipNauticalEngineUtils = new NauticalEngineUtilsClass();

        /// <summary>
        /// Entry properties shared with the host wizard; they are set in Load, so Enter and the
        /// Next handler rely on Load having run first.
        /// </summary>
        private INauticalEntryProperties m_ipNauticalEntryProperties;

        /// <summary>
        /// Set when Next is refused so the next Enter leaves the grid as it is, keeping the user's
        /// edits and the item picked by SelectFirstInvalidMetadata; Enter clears it again.
        /// </summary>
        private bool m_blnNextEventCanceled = false;

        private NewProductExtractionQueryForm m_oProductExtractionQueryForm = null;

        private System.ComponentModel.IContainer components = null;
        private ESRI.Production.Nautical.Controls.MetadataControl metadataPropertyGrid;
        #endregion

        #region Constructors and Destructors
        public NewChartProductOnlyMetadataPage()
        {
            this.Title = Resources.NPWProductMetadataPageTitle;
            this.Subtitle = Resources.NPWProductMetadataPageSubTitle;
            InitializeComponent();
        }


        #endregion

        #region Private Event Handlers
        private void NewChartProductOnlyMetadataPage_SetActive(object sender, CancelEventArgs e)
        {
            // Back is offered only when a page comes before this one; Next is offered in both
            // cases.
            if (DoesPreviousPageExist())
            {
                SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
            }
            else
            {
                SetWizardButtons(WizardButtons.Next);
            }
        }

        private void NewChartProductOnlyMetadataPage_Load(object sender, EventArgs e)
        {
            BaseWizardSheet wizard = GetWizard();

            // The host must be a NewProductWizard; its entry properties object is shared, so the
            // metadata changes below are seen by the other pages too.
            m_ipNauticalEntryProperties = (wizard as NewProductWizard).NauticalEntryProperties;

            // Only chart products are handled; any other solution type stops the load with an
            // exception.
            if (m_ipNauticalEntryProperties.Metadata.SolutionType != ESRI.Production.Nautical.nauticalProductionTypes.nautProductType)
            {
                throw new Exception( Resources.ErrorExpectedChartProduct );
            }

            // Initialize Creation Type for new cell.
            IMetadataItem pMetadataItem = (m_ipNauticalEntryProperties.Metadata as IProductCommonMetadata).CreationType;
            pMetadataItem.Value = Constants.NAUTICAL_CREATION_TYPE_DOMAIN_NEW_CELL;
            // The changed item is written back under its own element name so the change reaches
            // the stored metadata and not just the local item object.
            m_ipNauticalEntryProperties.Metadata.SetItem(pMetadataItem.ElementName, pMetadataItem);

            // Make sure the Include in NPSCS is not true
            IMetadataItem pPublishedMetadataItem = (m_ipNauticalEntryProperties.Metadata as IProductCommonMetadata).Published;
            pPublishedMetadataItem.Value = Constants.NAUTICAL_PUBLISHED_DOMAIN_FALSE;
            m_ipNauticalEntryProperties.Metadata.SetItem(pPublishedMetadataItem.ElementName, pPublishedMetadataItem);
        }

        private void NewChartProductOnlyMetadataPage_Enter(object sender, EventArgs e)
        {
            if (!m_blnNextEventCanceled)
            {
                GetWizard().RefreshBanner();

                bool bUseBsb = m_ipNauticalEngineUtils.IsBsbEnabled(m_ipNauticalEntryProperties.PCatEntry);

                IMetadataItem pMetadataItem = (m_ipNauticalEntryProperties.Metadata as IProductChartMetadata).ChartTitle;
                // On each normal entry the grid is rebuilt from the current metadata, with the
                // chart title element passed along and the BSB result forwarded.
                metadataPropertyGrid.InitializeForOnlyProductDisplay(m_ipNauticalEntryProperties.Metadata,
                    pMetadataItem.ElementName, false, bUseBsb);
            }
            else
            {
                // A refused Next is consumed here once, so only the first Enter after it skips the
                // rebuild.
                m_blnNextEventCanceled = false;
            }
        }

        private void NewChartProductOnlyMetadataPage_WizardNext(object sender, WizardPageEventArgs e)
        {
            // Invalid items are checked before the edition, so when both problems exist only the
            // invalid items are reported.
            if (metadataPropertyGrid.InvalidMetadataCount > 0)
            {
                e.Cancel = true;
                m_blnNextEventCanceled = true;
                metadataPropertyGrid.SelectFirstInvalidMetadata();
                MessageBox.Show(Resources.ErrorsInMetadata,
                    Resources.ErrorsInMetadataCaption);
            }
            else if ((int)(metadataPropertyGrid.ProductMetadata as IProductCommonMetadata).EDTN.Value == 0)
            {
                // An edition of zero is refused for a new product even when every item is valid;
                // unlike the branch above, the grid selection is not moved.
                e.Cancel = true;
                m_blnNextEventCanceled = true;
                MessageBox.Show(Resources.NewProductEditionCannotBeZero,
                    Resources.ErrorsInMetadataCaption);
            }
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewChartProductOnlyMetadataPage));
            this.metadataPropertyGrid = new ESRI.Production.Nautical.Controls.MetadataControl();
            this.SuspendLayout();
            // 
            // metadataPropertyGrid
            // 
            resources.ApplyResources(this.metadataPropertyGrid, "metadataPropertyGrid");
            this.metadataPropertyGrid.Name = "metadataPropertyGrid";
            // 
            // NewChartProductOnlyMetadataPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.metadataPropertyGrid);
            this.Name = "NewChartProductOnlyMetadataPage";
            this.SetActive += new System.ComponentModel.CancelEventHandler(this.NewChartProductOnlyMetadataPage_SetActive);
            this.WizardNext += new ESRI.Production.Nautical.Controls.WizardPageEventHandler(this.NewChartProductOnlyMetadataPage_WizardNext);
            this.Load += new System.EventHandler(this.NewChartProductOnlyMetadataPage_Load);
            this.Enter += new System.EventHandler(this.NewChartProductOnlyMetadataPage_Enter);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
