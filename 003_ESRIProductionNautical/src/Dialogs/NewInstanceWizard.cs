/*
 * Modal wizard that collects a new instance through an AOI selection page and a metadata and
 * compilation scale page, plus a summary page in NPP mode. Initialize must run before the dialog
 * is shown; it builds the pages and copies the current AOIs of the shared entry properties into a
 * snapshot set. Showing the dialog backs up the metadata state. When the form closes, a cancelled
 * run restores the metadata and rebuilds the AOI set from the snapshot. A completed run instead
 * refreshes the snapshot from the AOI set, so it matches what was accepted.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;

using ESRI.Production;
using ESRI.Production.Engine;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Controls;
using ESRI.Production.Nautical.Properties;


namespace ESRI.Production.Nautical.Dialogs
{
    [System.Runtime.InteropServices.Guid("4B11E215-04E8-4DF4-B25B-59C74308DF7E")]
    public class NewInstanceWizard : BannerWizardSheet, ESRI.Production.Engine.IDialog, INewInstanceWizard, IDisposable
    {
        #region Instance Variables
        private NewProductAOISelectionPage m_oNewProductAOISelectionPage;
        private NewProductMetadataAndCompScalePage m_oNewInstanceMetadataPage;
        private NewProductSummaryPage m_oNewProductSummaryPage;

        private INauticalEntryProperties m_ipNauticalEntryProperties;
        private INauticalMetadata m_ipNewInstanceMetadata;
        /// <summary>
        /// Snapshot of the AOI set, filled in Initialize and refreshed after each completed run; a
        /// cancelled close copies it back into the entry properties.
        /// </summary>
        private ISet m_ipPreviousChartAOIs = new SetClass();

        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Constructors and Destructors
        public NewInstanceWizard()
        {          
            InitializeComponent();

            // Modal dialog so let's OS know that.
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
        }

        /// <summary>
        /// The finalizer passes false, so the pages and components are not disposed from the
        /// finalizer thread.
        /// </summary>
        ~NewInstanceWizard()
        {
            this.Dispose(false);
        }
        #endregion

        #region Properties
        public INauticalEntryProperties NauticalEntryProperties
        {
            get
            {
                return this.m_ipNauticalEntryProperties;
            }
        }
        #endregion

        #region IDialog Implementation

        bool ESRI.Production.Engine.IDialog.WasCanceled
        {
            get
            {
                return this.WasCanceled;
            }
        }

        void ESRI.Production.Engine.IDialog.DoModal(int hWndParent)
        {
            // The backup is taken on every showing, so a cancel returns the metadata to its state
            // at the start of this showing, not at the wizard's creation.
            if (m_ipNewInstanceMetadata != null)
                m_ipNewInstanceMetadata.BackupMetadataState();

            // A zero handle means there is no owner window; any other value is wrapped as a native
            // window so the wizard is shown modally over it.
            if (hWndParent == 0)
            {
                this.ShowDialog();
                return;
            }
            else
            {
                NativeWindow w = NativeWindow.FromHandle((IntPtr)hWndParent);
                this.ShowDialog(w);
            }
        }

        void ESRI.Production.Engine.IDialog.DoModeless()
        {
            this.Show();
        }

        string ESRI.Production.Engine.IDialog.DialogText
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

        #endregion

        #region INewInstanceWizard Implementation
        /// <summary>
        /// This will initialize the new instance wizard
        /// </summary>
        public bool Initialize(AppRef ipApp, int hWnd, INauticalMetadata ipNewInstanceMetadata, INauticalEntryProperties ipNauticalEntryProperties)
        {
            m_ipNauticalEntryProperties = ipNauticalEntryProperties;
            m_ipNewInstanceMetadata = ipNewInstanceMetadata;
            // The instance ID is read from the new metadata and handed to the AOI page, which tags
            // each AOI it creates with it.
            string sPCatInstanceId = (ipNewInstanceMetadata as IInstanceCommonMetadata).InstanceID.Value.ToString();
         
            // In NPP mode the title gains a suffix, and a summary page is added after the two
            // shared pages.
            if (m_ipNauticalEntryProperties.ActiveWizardType == nauticalActiveWizardType.nauticalActiveWizardType_NPP)
            {
                this.Text += " (" + ESRI.Production.Nautical.Properties.Resources.EnterpriseProductEnvironmentPageTitle + ")";
            }

            m_oNewProductAOISelectionPage = new NewProductAOISelectionPage(sPCatInstanceId, ipNauticalEntryProperties);
            m_oNewInstanceMetadataPage = new NewProductMetadataAndCompScalePage(ipNauticalEntryProperties, ipNewInstanceMetadata);

            // Pages are added in the order the user steps through them.
            this.AddPage(m_oNewProductAOISelectionPage);
            this.AddPage(m_oNewInstanceMetadataPage);

            if (m_ipNauticalEntryProperties.ActiveWizardType == nauticalActiveWizardType.nauticalActiveWizardType_NPP)
            {
                m_oNewProductSummaryPage = new NewProductSummaryPage(ipNauticalEntryProperties, ipNewInstanceMetadata);
                this.AddPage(m_oNewProductSummaryPage);
            }

            // Walks the AOI set from its start and copies each AOI into the snapshot, so a later
            // cancel can put the set back.
            if (m_ipNauticalEntryProperties.NauticalAOISet != null)
            {
                m_ipNauticalEntryProperties.NauticalAOISet.Reset();
                INauticalAOI pTmp = m_ipNauticalEntryProperties.NauticalAOISet.Next() as INauticalAOI;
                while (pTmp != null)
                {
                    m_ipPreviousChartAOIs.Add(pTmp);
                    pTmp = m_ipNauticalEntryProperties.NauticalAOISet.Next() as INauticalAOI;
                }
            }

            return true;
        }

        /// <summary>
        /// Reset the WasCanceled flag to true. At the users request.
        /// </summary>
        public void ResetCancelled()
        {
            // Marking the run as cancelled makes the FormClosed handler restore the backed-up
            // metadata and AOIs.
            this.WasCanceled = true;
        }
        #endregion

        private void NewInstanceWizard_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (WasCanceled)
            {
                m_ipNewInstanceMetadata.RestoreMetadataState();
                if (m_ipNauticalEntryProperties.NauticalAOISet != null)
                {
                    // The AOI set is emptied and refilled from the snapshot. The AOI page then
                    // reselects this instance's AOI on its map, so the display matches the
                    // restored set.
                    m_ipNauticalEntryProperties.NauticalAOISet.RemoveAll();
                    m_ipPreviousChartAOIs.Reset();
                    INauticalAOI pTmp = null;
                    while ((pTmp = m_ipPreviousChartAOIs.Next() as INauticalAOI) != null)
                    {
                        m_ipNauticalEntryProperties.NauticalAOISet.Add(pTmp);
                    }
                    
                    m_oNewProductAOISelectionPage.RefreshSelectedAOI();
                }
            }
            else
            {
                // After a completed run the old snapshot is dropped and replaced with the AOIs now
                // in the set; these become the state a later cancel returns to.
                m_ipPreviousChartAOIs.RemoveAll();
                if (m_ipNauticalEntryProperties.NauticalAOISet != null)
                {
                    m_ipNauticalEntryProperties.NauticalAOISet.Reset();
                    INauticalAOI pTmp = null;

                    while ((pTmp = m_ipNauticalEntryProperties.NauticalAOISet.Next() as INauticalAOI) != null)
                    {
                        m_ipPreviousChartAOIs.Add(pTmp);
                    }
                }
            }
        }

        #region Dispose
        void IDisposable.Dispose()
        {
            this.Dispose(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Owned pages are disposed and released only on explicit disposal; the summary page is
            // created only in NPP mode, hence its null check.
            if (disposing)
            {
                if (m_oNewProductAOISelectionPage != null)
                {
                    m_oNewProductAOISelectionPage.Dispose();
                    m_oNewProductAOISelectionPage = null;
                }
                if (m_oNewInstanceMetadataPage != null)
                {
                    m_oNewInstanceMetadataPage.Dispose();
                    m_oNewInstanceMetadataPage = null;
                }
                if (m_oNewProductSummaryPage != null)
                {
                    m_oNewProductSummaryPage.Dispose();
                    m_oNewProductSummaryPage = null;
                }

                // Finalization is suppressed here because the explicit dispose has already
                // released the pages.
                GC.SuppressFinalize(this);
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewInstanceWizard));
            this.SuspendLayout();
            // 
            // NewInstanceWizard
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "NewInstanceWizard";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.NewInstanceWizard_FormClosed);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
