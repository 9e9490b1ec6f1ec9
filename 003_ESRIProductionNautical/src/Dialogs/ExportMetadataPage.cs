/*
 * Shows a product's metadata for editing on an export wizard page, and blocks moving forward while
 * any entry is invalid. On load it reads the export wizard's internal properties and builds the
 * title from the product alias. On each Enter it reloads the metadata control from the product and
 * the export metadata, unless the previous Next was refused. Next merges the edits into the
 * product only when no entry is invalid, while Back always merges.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.Production.Nautical.Controls;
using ESRI.Production.Nautical.Properties;
using ESRI.Production.Nautical.Wizards.ExportWizard;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical.Dialogs
{
    /// <summary>
    /// Export wizard page dialog
    /// </summary>
    [Guid("AE57E518-FB25-416E-A664-8A67124DDCC1")]
    public partial class ExportMetadataPage : WizardPage
    {
        INauticalEngineUtils m_ipNauticalEngineUtils = new NauticalEngineUtilsClass();
        
        private string m_sProductName;
        private IExportWizardPropertiesInternal m_ipExportWizardPropsInternal;
        /// <summary>
        /// Set when Next is refused, so the following Enter keeps the user's current edits and
        /// selection instead of reloading the control. That Enter then clears it.
        /// </summary>
        private bool m_blnNextEventCanceled = false;
        
        /// <summary>
        /// Export wizard page dialog constructor
        /// </summary>
        public ExportMetadataPage()
        {
            Subtitle = Resources.ExportMetadataPageSubtitle;
            InitializeComponent();
        }

        /// <summary>
        /// Displays the Export metadata page
        /// </summary>
        /// <param name="sender">Event source object</param>
        /// <param name="e">Event specific arguments</param>
        private void ExportMetadataPage_SetActive(object sender, CancelEventArgs e)
        {
            SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
        }

        private void ExportMetadataPage_Load(object sender, EventArgs e)
        {
            BaseWizardSheet wizard = GetWizard();
            // This assumes the hosting wizard is an ExportWizard; otherwise this line throws. The
            // field set here is also read by Enter.
            m_ipExportWizardPropsInternal = ((IWizardProperties)wizard as ExportWizard).ExportWizardProperties as IExportWizardPropertiesInternal;
            m_sProductName = m_ipExportWizardPropsInternal.PCatProduct.Alias;
            Title = m_sProductName + " " + Resources.ExportMetadataPageTitle;
        }

        private void ExportMetadataPage_WizardNext(object sender, WizardPageEventArgs e)
        {
            // Even one invalid entry refuses navigation. The first bad entry is selected and
            // nothing is merged, so the product keeps its earlier metadata.
            if (metadataPropertyGrid.InvalidMetadataCount > 0)
            {
                e.Cancel = true;
                m_blnNextEventCanceled = true;
                metadataPropertyGrid.SelectFirstInvalidMetadata();
                MessageBox.Show(Resources.ErrorsInMetadata, Resources.ErrorsInMetadataCaption);
            }
            else
            {
                metadataPropertyGrid.MergeInstanceMetadataToProduct();
            }
        }

        private void ExportMetadataPage_Enter(object sender, EventArgs e)
        {
            if (!m_blnNextEventCanceled)
            {
                GetWizard().RefreshBanner();

                // The BSB flag is computed from the product's catalog entry and passed to the
                // control as its last argument.
                bool isBSB = m_ipNauticalEngineUtils.IsBsbEnabled((IPCatEntry)m_ipExportWizardPropsInternal.PCatProduct);
                metadataPropertyGrid.InitializeForWholeProductDisplay(m_ipExportWizardPropsInternal.PCatProduct,
                    m_ipExportWizardPropsInternal.ExportProductMetadata, false, isBSB);
            }
            else
            {
                m_blnNextEventCanceled = false;
            }
        }

        private void ExportMetadataPage_WizardBack(object sender, WizardPageEventArgs e)
        {
            // Unlike Next, this merges without checking validity, so edits are kept when going
            // back.
            metadataPropertyGrid.MergeInstanceMetadataToProduct();
        }
    }
}
