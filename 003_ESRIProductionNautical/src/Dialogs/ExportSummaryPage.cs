/*
 * Runs the final page of a nautical product export wizard. On entry it fills a read-only summary
 * (export type, version, output files, attachments) from the wizard's shared properties. On Finish
 * it checks the product library, confirms overwrites, then either renders each BSB/GeoTIFF export
 * file from the active view or runs the S-57 exporter against the instance's coverage into a
 * temporary folder. After a successful export the temporary folder's contents are zipped, the zip
 * is checked in to the product library as a version numbered edition.update, and the export
 * metadata is saved. m_bExportInProgress stops the Enter handler from rebuilding the summary while
 * Finish runs, and the failure and cancel paths delete the temporary folder and undo the zip
 * checkout where one exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Output;
using ESRI.Production.Carto.Engine;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Controls;
using ESRI.Production.Nautical.Engine;
using ESRI.Production.Nautical.Wizards.ExportWizard;
using ESRI.Production.Solution.Desktop;
using ESRI.Production.Solution.Desktop.Interop;
using ESRI.Production.Solution.Engine;
using ESRI.Reviewer.Public.Desktop.Interop;
using Microsoft.VisualBasic;

namespace ESRI.Production.Nautical.Dialogs
{
    /// <summary>
    /// COM-visible wizard page. The wizard drives it through the Load, SetActive, Enter and
    /// WizardFinish handlers wired in InitializeComponent. Enter computes the edition, update and
    /// S-57 file name that WizardFinish later reuses, so Finish depends on Enter having run at
    /// least once.
    /// </summary>
    [Guid("7BD47380-0B26-4DB9-A6F2-884A874FF7A2")]
    public class ExportSummaryPage : WizardPage
    {
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtExportSummary;
        private ESRI.Production.Nautical.Controls.MetadataControl metadataViewerControl;
        private System.Windows.Forms.GroupBox groupBox2;
        /// <summary>
        /// Product alias read in Load; it is used only to build the page title.
        /// </summary>
        private string _sProductName;
     
        /// <summary>
        /// Shared wizard state, assigned in Load. Every other handler and helper dereferences it,
        /// so none of them can run before Load.
        /// </summary>
        private IExportWizardPropertiesInternal m_ipExportWizardPropsInternal;
        /// <summary>
        /// Full output path of the S-57 file, computed in Enter and reused by WizardFinish for the
        /// overwrite prompt and for error texts. It is assigned only for non-BSB products.
        /// </summary>
        private string m_sS57ExportFileName;
        /// <summary>
        /// Edition read from ExportProductMetadata in Enter. WizardFinish writes it as the Major
        /// part of the checked-in zip version and passes it to SetMetadata.
        /// </summary>
        private int m_iEdition;
        /// <summary>
        /// Update number read in Enter. It becomes the Minor part of the zip version, and the pair
        /// edition 0 / update 1 selects the replace-file branch in WizardFinish.
        /// </summary>
        private int m_iUpdate;
        /// <summary>
        /// Set true while WizardFinish is exporting. Enter skips its rebuild while it is true, so
        /// re-entering the page mid-export leaves the summary and the metadata viewer as they are.
        /// </summary>
        private bool m_bExportInProgress = false;
        /// <summary>
        /// Engine helper, used here for the BSB-enabled check and the UCRR availability check.
        /// </summary>
        private INauticalEngineUtils m_ipNauticalEngineUtils = new NauticalEngineUtilsClass();

        /// <summary>
        /// Builds the S-57 output path. The selected creation type picks the dataset type and file
        /// number, the previous product's DSNM supplies the base name, and CreateS57FileName
        /// combines them. The result is appended directly to OutputPath, so OutputPath must already
        /// end with a directory separator.
        /// </summary>
        private string CreateS57ExportFileName()
        {
            IS57Exporter ipS57Exporter = new S57ExporterClass();
            // The creation type is parsed from the text of the selected item's CustomObject.
            // Enum.Parse throws ArgumentException if that text is not a member name.
            pltsNauticalCreationType eNautCreation = (pltsNauticalCreationType)Enum.Parse(typeof(pltsNauticalCreationType),
                m_ipExportWizardPropsInternal.SelectedCreationType.CustomObject.ToString());
            // Numbers come from the previous product metadata, not the export metadata.
            // Convert.ToInt32 throws if the stored value is not numeric.
            int iProductUpNumber = Convert.ToInt32((m_ipExportWizardPropsInternal.PreviousProductMetadata as IProductCommonMetadata).UPDN.Value);
            int iProductEdNumber = Convert.ToInt32((m_ipExportWizardPropsInternal.PreviousProductMetadata as IProductCommonMetadata).EDTN.Value);
            // Defaults for creation types the switch does not list, such as Initial and
            // ReissueWithoutUpdate: file number 0 and dataset type none.
            int iFileNum = 0;
            pltsS57DatasetType eDataSetType = pltsS57DatasetType.none;

            // Example with a previous UPDN of 4: Update and Cancellation use file number 5,
            // Reissue reuses 4, and Edition and NewEdition restart at 0 with different dataset
            // types.
            switch (eNautCreation)
            {
                case pltsNauticalCreationType.Cancellation:
                    iFileNum = iProductUpNumber + 1;
                    eDataSetType = pltsS57DatasetType.cancel;
                    break;
                case pltsNauticalCreationType.Edition:
                    iFileNum = 0;
                    eDataSetType = pltsS57DatasetType.newDataset;
                    break;
                case pltsNauticalCreationType.NewEdition:
                    iFileNum = 0;
                    eDataSetType = pltsS57DatasetType.rep;
                    break;
                case pltsNauticalCreationType.Reissue:
                    iFileNum = iProductUpNumber;
                    eDataSetType = pltsS57DatasetType.reiss;
                    break;
                case pltsNauticalCreationType.Update:
                    iFileNum = iProductUpNumber + 1;
                    eDataSetType = pltsS57DatasetType.update;
                    break;
            }

            // Base dataset name, taken from the previous export's DSNM rather than from the
            // metadata being exported.
            string sBaseDataSetName = (m_ipExportWizardPropsInternal.PreviousProductMetadata as IProductS57Metadata).DSNM.Value.ToString();
            
            return m_ipExportWizardPropsInternal.OutputPath + ipS57Exporter.CreateS57FileName(eDataSetType, iFileNum, sBaseDataSetName);
        }

        /// <summary>
        /// Only the subtitle is set here. The title needs the product alias from the wizard
        /// properties, so it is set in Load.
        /// </summary>
        public ExportSummaryPage()
        {
            Subtitle = Properties.Resources.ExportSummaryPageSubtitle;
            InitializeComponent();
        }

        #region Component Designer generated code
        /// <summary>
        /// Designer-generated layout. Besides the controls, it subscribes the four page events that
        /// carry all of this page's behaviour.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ExportSummaryPage));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtExportSummary = new System.Windows.Forms.TextBox();
            this.metadataViewerControl = new ESRI.Production.Nautical.Controls.MetadataControl();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtExportSummary);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // txtExportSummary
            // 
            resources.ApplyResources(this.txtExportSummary, "txtExportSummary");
            this.txtExportSummary.Name = "txtExportSummary";
            this.txtExportSummary.ReadOnly = true;
            // 
            // metadataViewerControl
            // 
            resources.ApplyResources(this.metadataViewerControl, "metadataViewerControl");
            this.metadataViewerControl.Name = "metadataViewerControl";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.metadataViewerControl);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // ExportSummaryPage
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "ExportSummaryPage";
            this.SetActive += new System.ComponentModel.CancelEventHandler(this.ExportSummaryPage_SetActive);
            this.WizardFinish += new System.ComponentModel.CancelEventHandler(this.ExportSummaryPage_WizardFinish);
            this.Load += new System.EventHandler(this.ExportSummaryPage_Load);
            this.Enter += new System.EventHandler(this.ExportSummaryPage_Enter);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Enables only Back and Finish; Next is not offered from this page.
        /// </summary>
        private void ExportSummaryPage_SetActive(object sender, CancelEventArgs e)
        {
            SetWizardButtons(WizardButtons.Back | WizardButtons.Finish);
        }

        /// <summary>
        /// Resolves the wizard's properties once and resets the in-progress flag. The title is the
        /// product alias followed by the resource title.
        /// </summary>
        private void ExportSummaryPage_Load(object sender, EventArgs e)
        {
            // The double cast goes through object; it throws InvalidCastException if the hosting
            // wizard is not an ExportWizard.
            IExportWizardProperties exportProps = ((ExportWizard)(object)GetWizard()).ExportWizardProperties;
            // The "as" cast yields null when the properties do not implement the internal
            // interface, and the next line would then throw NullReferenceException.
            m_ipExportWizardPropsInternal = exportProps as ESRI.Production.Nautical.Wizards.ExportWizard.IExportWizardPropertiesInternal;
            _sProductName = m_ipExportWizardPropsInternal.PCatProduct.Alias;
            Title = _sProductName + " " + Properties.Resources.ExportSummaryPageTitle;
            m_bExportInProgress = false;
        }

        /// <summary>
        /// Rebuilds the summary text from scratch each time the page gains focus. The text is
        /// assembled in this order: type, version, export files, external files. It then loads the
        /// metadata viewer with the whole product.
        /// </summary>
        private void ExportSummaryPage_Enter(object sender, EventArgs e)
        {
            // Skipped during an export so that the text, the cached edition and update, and
            // m_sS57ExportFileName stay fixed while WizardFinish uses them.
            if (!m_bExportInProgress)
            {
                txtExportSummary.Text = Properties.Resources.ExportType + m_ipExportWizardPropsInternal.SelectedCreationType.Text + Environment.NewLine + Environment.NewLine;
                
                IProductCommonMetadata ipProductMetadata = m_ipExportWizardPropsInternal.ExportProductMetadata as IProductCommonMetadata;
                // Edition and update come from the metadata being exported; the file name comes
                // from the previous metadata. For example, edition 3 and update 2 are shown as
                // "3.2".
                m_iEdition = Convert.ToInt32(ipProductMetadata.EDTN.Value);
                m_iUpdate = Convert.ToInt32(ipProductMetadata.UPDN.Value);

                txtExportSummary.Text += Properties.Resources.ExportVersion + m_iEdition.ToString() + "." + m_iUpdate.ToString() + Environment.NewLine + Environment.NewLine;
                // BSB products list every configured export file; other products list the single
                // computed S-57 file.
                if(m_ipExportWizardPropsInternal.ProductType == pltsSolution.Bsb)
                {
                    txtExportSummary.Text += Properties.Resources.ExportFiles + Environment.NewLine;
                    foreach(IExport exportExportFile in m_ipExportWizardPropsInternal.ExportFiles)
                    {
                        // Keeps only the part after the last backslash. Without a backslash
                        // LastIndexOf returns -1, so Substring(0) keeps the whole name. For
                        // example, "dir\chart.kap" becomes "chart.kap", which is then shown under
                        // OutputPath.
                        string fileName = exportExportFile.ExportFileName.Substring(exportExportFile.ExportFileName.LastIndexOf('\\')+1);
                        txtExportSummary.Text += m_ipExportWizardPropsInternal.OutputPath + fileName + Environment.NewLine;
                    }
                    txtExportSummary.Text += Environment.NewLine;
                }
                else
                {
                    // Stored for WizardFinish, which prompts on this path instead of recomputing
                    // it.
                    m_sS57ExportFileName = CreateS57ExportFileName();
                    txtExportSummary.Text += Properties.Resources.ExportFiles + Environment.NewLine;
                    txtExportSummary.Text += m_sS57ExportFileName + Environment.NewLine + Environment.NewLine;
                }

                // The header is always written. Attachment lines follow only when the list is
                // non-null.
                txtExportSummary.Text += Properties.Resources.ExternalFiles + Environment.NewLine;

                //Important: this call is to refresh the banner now and not once the wizard is finished.
                GetWizard().RefreshBanner();

                // Each attachment is shown as Path, a backslash, then FileName.
                if (m_ipExportWizardPropsInternal.FileAttachments != null)
                {
                    for (int i = 0; i < m_ipExportWizardPropsInternal.FileAttachments.Count; i++)
                    {
                        txtExportSummary.Text = txtExportSummary.Text +
                            m_ipExportWizardPropsInternal.FileAttachments[i].Path + "\\" +
                            m_ipExportWizardPropsInternal.FileAttachments[i].FileName + Environment.NewLine;
                    }
                }

                // The BSB-enabled flag for the product is passed as the last argument of the
                // viewer initialisation.
                bool bReadOnly = m_ipNauticalEngineUtils.IsBsbEnabled((IPCatEntry)m_ipExportWizardPropsInternal.PCatProduct);
                metadataViewerControl.InitializeForWholeProductDisplay(m_ipExportWizardPropsInternal.PCatProduct, m_ipExportWizardPropsInternal.ExportProductMetadata, true, bReadOnly);
            }
        }

        /// <summary>
        /// Performs the export when Finish is pressed. The steps run in order: publish/checkout
        /// pre-checks, overwrite prompts, a progress dialog, the type-specific export into
        /// OutputPathTempFolder, then zipping, moving outputs to OutputPath, check-in, metadata
        /// save and cleanup. Setting e.Cancel keeps the wizard open on the failure and cancel
        /// paths.
        /// </summary>
        private void ExportSummaryPage_WizardFinish(object sender, CancelEventArgs e)
        {
            
            // Check if product already published.
            
            if(m_ipExportWizardPropsInternal.ProductType != pltsSolution.Bsb)
            {
                // These are filled by reference with the details of an existing checkout, for the
                // error message.
                string sCheckedOutZIPName = "";
                string sCheckedOutUserName = "";
                string sCheckedOutWorkstation = "";

                // Non-BSB products stop here if the library zip is already checked out.
                if (NauticalUtils.IsZipFileCheckedOut(m_ipExportWizardPropsInternal.ProductLibrary, m_ipExportWizardPropsInternal.PCatProduct,
                    ref sCheckedOutZIPName, ref sCheckedOutUserName,ref sCheckedOutWorkstation))
                {
                    System.Windows.Forms.MessageBox.Show(
                        string.Format(ESRI.Production.Nautical.Properties.Resources.ZipFileCheckedOut, sCheckedOutZIPName, sCheckedOutUserName, sCheckedOutWorkstation),
                        ESRI.Production.Nautical.Properties.Resources.ExportWizard,
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

                    return;
                }

                // Reads the newest metadata version stored for the product, to decide whether an
                // earlier export is still waiting to be published.
                ProductMetadataManager frmMetadataManager = new ProductMetadataManagerClass();
                frmMetadataManager.Initialize();
                IProductCommonMetadata ipCommonMetadata = frmMetadataManager.GetLatestVersion(m_ipExportWizardPropsInternal.PCatProduct) as IProductCommonMetadata;
                bool bNewMetadataAdded = true;
                pltsNauticalCreationType nCreationType = (pltsNauticalCreationType)ipCommonMetadata.CreationType.Value;

                // Initial and ReissueWithoutUpdate versions do not count as a pending export, so
                // their published flag is not checked.
                if (nCreationType == pltsNauticalCreationType.ReissueWithoutUpdate || nCreationType == pltsNauticalCreationType.Initial)
                {
                    bNewMetadataAdded = false;
                }

                // A pending export whose Published value equals the false-domain constant blocks a
                // new export until it is published or rejected.
                if (bNewMetadataAdded && Convert.ToInt32(ipCommonMetadata.Published.Value) == Constants.NAUTICAL_PUBLISHED_DOMAIN_FALSE)
                {
                    System.Windows.Forms.MessageBox.Show("Product already exported! Publish or reject this export to create another.",
                        ESRI.Production.Nautical.Properties.Resources.ExportWizard,
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return;
                }

            }

            // End check.
            
            pltsNauticalCreationType eCreationType = (pltsNauticalCreationType)Enum.Parse(typeof(pltsNauticalCreationType), 
                m_ipExportWizardPropsInternal.SelectedCreationType.CustomObject.ToString());

            // Cancellations use a separate library file. For product name "P", a cancellation uses
            // "P_Cancel.zip" and anything else uses "P.zip". CheckOutZipFile matches the library
            // file by this exact name.
            string sZIPName;
            if (eCreationType == pltsNauticalCreationType.Cancellation)
            {
                sZIPName = m_ipExportWizardPropsInternal.ProductName + "_Cancel.zip";
            }else
            {
                sZIPName = m_ipExportWizardPropsInternal.ProductName + ".zip";
            }

            // Local zip path. The same name is used for the checked-out copy and for the new
            // archive.
            string sZIPFileName = m_ipExportWizardPropsInternal.OutputPath + sZIPName;

            // Created before the first prompt because every declined-prompt path below deletes it
            // recursively, and Directory.Delete throws DirectoryNotFoundException on a missing
            // folder.
            Directory.CreateDirectory(m_ipExportWizardPropsInternal.OutputPathTempFolder);

            // A false result means the existing file is not to be overwritten, and the finish is
            // cancelled.
            bool bFileExists = NauticalUtils.FileAlreadyExistsPrompt(sZIPFileName);
            if (!bFileExists)
            {
                e.Cancel = true;
                Directory.Delete(m_ipExportWizardPropsInternal.OutputPathTempFolder, true);
                return;
            }

            // The library zip file once it is checked out. It stays null until CheckOutZipFile
            // succeeds, and the later failure paths test it before undoing the checkout.
            ICKBFile ipCKBFileChecked = null;

            if (m_ipExportWizardPropsInternal.ProductType == pltsSolution.Bsb)
            {
                foreach (IExport exportExportFile in m_ipExportWizardPropsInternal.ExportFiles)
                {

                    // BSB exports use the IExportBSB overload of the prompt; every other export
                    // type is checked by its file name.
                    if (exportExportFile is IExportBSB)
                    {
                        bFileExists = NauticalUtils.FileAlreadyExistsPrompt(exportExportFile as IExportBSB);
                    }
                    else
                    {
                        bFileExists = NauticalUtils.FileAlreadyExistsPrompt(exportExportFile.ExportFileName); 
                    }
                    

                    if (!bFileExists)
                    {
                        e.Cancel = true;
                        Directory.Delete(m_ipExportWizardPropsInternal.OutputPathTempFolder, true);
                        return;
                    }
                }
            }else{
                // Uses the path computed in Enter.
                bFileExists = NauticalUtils.FileAlreadyExistsPrompt(m_sS57ExportFileName);
                if (!bFileExists)
                {
                    e.Cancel = true;
                    Directory.Delete(m_ipExportWizardPropsInternal.OutputPathTempFolder, true);
                    return;
                }
            }

            
            // The status dialog carries both the step progressor and the GP messages that report
            // errors to the user.
            StatusDialog ipStatusDialog = new StatusDialogClass();
            string sTitle = ESRI.Production.Nautical.Properties.Resources.Exporting;
            ipStatusDialog.InitializeWithProgression(
                sTitle,
                ESRI.Production.Nautical.Properties.Resources.ExtensionName,
                ESRI.Production.Nautical.Properties.Resources.ExportWizard,
                m_ipExportWizardPropsInternal.hWnd,
                productionProgressorType.ESRIProductionProgressorTypeStepProgressor);


            // The dialog is not cancellable, but ipTrackCancel.Continue() is still checked after
            // each step.
            ipStatusDialog.Cancellable = false;
            IStepProgressor ipStepProgressor = ipStatusDialog as IStepProgressor;

            // Step budget. A non-sample export starts at 3 (checkout, zip, check-in), and a sample
            // at 1. BSB adds one step per export file, and S-57 adds one for the export itself.
            // For example, a non-sample BSB export with 2 files gives 5, and a non-sample S-57
            // export gives 4.
            int iInc;
            if (m_ipExportWizardPropsInternal.IsSampleExport)
            {
                iInc = 1;
            }
            else
            {
                iInc=3;
            }
            if (m_ipExportWizardPropsInternal.ProductType == pltsSolution.Bsb)
            {
                iInc += m_ipExportWizardPropsInternal.ExportFiles.Count;
            }
            else
            {
                iInc++;
            }

            ipStepProgressor.MaxRange = iInc;
            ipStepProgressor.MinRange = 1;
            ipStepProgressor.StepValue = 1;
            ipStepProgressor.Position = 0;

            // Shows the dialog before the export work starts; all progress and messages below go
            // through it.
            ipStatusDialog.DoModal();

            ITrackCancel ipTrackCancel = ipStatusDialog.TrackCancel;
            // From here on, Enter leaves the summary alone; each later exit path resets the flag
            // to false.
            m_bExportInProgress = true; 
            // Uses the first related instance. Its parent product is checked out again only if
            // moving an output file fails.
            IPCatInstance ipPCatInstance = m_ipExportWizardPropsInternal.PCatProduct.RelatedInstances.Item(0);
            IProductEntry ipProduct = ipPCatInstance.ParentProduct as IProductEntry;
            bool bExportSuccessful = true;
            // Collected errors. In the failure branch the first is shown as an error and the rest
            // as messages.
            List<string> errorMessages = new List<string>();
            // The debugger is configured and turned on only in the S-57 branch. sLogFile stays ""
            // for BSB, which suppresses the log-file message at the end.
            ITraceDebugger ipDebugger = new TraceDebuggerClass();
            string sLogFile = "";
            // Filled by CheckOutZipFile through ref. It links the product to its library zip and
            // is needed later to delete or replace that file.
            IPCatEntryFileRelationship ipPLFileRelationship = null;


            if (m_ipExportWizardPropsInternal.ProductType == pltsSolution.Bsb)
            {
                foreach (IExport exportExportFile in m_ipExportWizardPropsInternal.ExportFiles)
                {
                    IMxDocument ipMxDoc = m_ipExportWizardPropsInternal.Application.Document as IMxDocument;
                    FileInfo fiExportFileInfo = new FileInfo(exportExportFile.ExportFileName);
                    // Used only for the progress message; the exporter writes to its own
                    // ExportFileName.
                    string sExportFile = m_ipExportWizardPropsInternal.OutputPath + fiExportFileInfo.Name;

                    //Carry out export
                    ipTrackCancel.Progressor.Message = Properties.Resources.Exporting + " "
                        + sExportFile + "...";

                    
                    // BSB exports receive the export metadata. A GeoTIFF export with no map uses
                    // the active view as its page layout and the map of the first map frame found
                    // in it.
                    if (exportExportFile is IExportBSB)
                    {
                        (exportExportFile as IExportBSB).NauticalMetadata = m_ipExportWizardPropsInternal.ExportProductMetadata;
                    }
                    else if (exportExportFile is IExportLayoutGeoTIFF)
                    {
                        IExportLayoutGeoTIFF ipExportLayoutGeoTIFF = exportExportFile as IExportLayoutGeoTIFF;
                        if (ipExportLayoutGeoTIFF.Map == null)
                        {
                            ipExportLayoutGeoTIFF.PageLayout = ipMxDoc.ActiveView as IPageLayout;

                            IGraphicsContainer gc = ipMxDoc.ActiveView as IGraphicsContainer;
                            // Reset positions the enumeration at the first element before Next
                            // walks the layout.
                            gc.Reset();

                            IElement element;
                            while ((element = gc.Next()) != null)
                            {
                                if (element is IMapFrame)
                                {
                                    IMapFrame mf = (IMapFrame)element;
                                    ipExportLayoutGeoTIFF.Map = mf.Map;
                                    break;
                                }
                            }
                        }
                    }
                    try
                    {
                        // Only right and bottom are scaled by Resolution over the default DPI
                        // constant; left and top are kept. For example, when Resolution is twice
                        // the constant, a frame with right 800 and bottom 600 becomes 1600 by
                        // 1200, truncated to whole pixels.
                        tagRECT exportRect = ipMxDoc.ActiveView.ExportFrame;
                        double dblDPIMultiplier = (double)exportExportFile.Resolution / Constants.HC_WINDOWS_DEFAULT_DPI;
                        exportRect.bottom = (int)Math.Truncate(exportRect.bottom * dblDPIMultiplier);
                        exportRect.right = (int)Math.Truncate(exportRect.right * dblDPIMultiplier);;
                        IEnvelope ipEnvPixels = new EnvelopeClass();
                        ipEnvPixels.PutCoords(exportRect.left, exportRect.top, exportRect.right, exportRect.bottom);
                        exportExportFile.PixelBounds = ipEnvPixels;
                        // StartExporting returns the device context that Output draws into.
                        // FinishExporting and Cleanup must then follow in that order.
                        int hDC = exportExportFile.StartExporting();
                        ipMxDoc.ActiveView.Output(hDC, (short)exportExportFile.Resolution, ref exportRect, null, null);
                        exportExportFile.FinishExporting();
                        exportExportFile.Cleanup();
                    }
                    catch (Exception ex)
                    {
                        // A failing file is recorded and the loop continues with the next file.
                        // The false flag later skips zipping and check-in for the whole export.
                        bExportSuccessful = false;
                        errorMessages.Add(string.Format(ESRI.Production.Nautical.Properties.Resources.ExportError, exportExportFile.ExportFileName, ex.Message));
                    }

                    // One step per file, and a cancel check that removes the temporary folder
                    // before leaving.
                    ipStepProgressor.Step();
                    if (!ipTrackCancel.Continue())
                    {
                        e.Cancel = true;
                        Directory.Delete(m_ipExportWizardPropsInternal.OutputPathTempFolder, true);
                        m_bExportInProgress = false;
                        return;
                    }

                }
            }else{
               
                m_ipNauticalEngineUtils.CreationTypeToS57DatasetType(eCreationType);

                // S-57 branch: prepare the edition and update, open the log, compute the coverage,
                // check out the library zip, then run the exporter into the temporary folder.
                IProductS57Metadata ipProductMetadata = m_ipExportWizardPropsInternal.ExportProductMetadata as IProductS57Metadata;
                INauticalMetadataCollection ipNautMetadataCollection = (ipProductMetadata as IInstanceMetadataManager).GetAllInstanceMetadata();
                ipNautMetadataCollection.Reset();

                IProductCommonMetadata ipCommonMetadata = ipProductMetadata as IProductCommonMetadata;
                IMetadataItem miEdition = ipCommonMetadata.EDTN;
                IMetadataItem miUpdate = ipCommonMetadata.UPDN;

                // The edition in the export metadata is captured before EDTN and UPDN are
                // overwritten with LastEdition and LastUpdate.
                int iCurrEditionInMetaData = int.Parse(miEdition.Value.ToString());
                miEdition.Value = m_ipExportWizardPropsInternal.LastEdition;
                miUpdate.Value = m_ipExportWizardPropsInternal.LastUpdate;

                // New-edition rule, with LastEdition 3: a current edition of 2 is an error that
                // cancels, 3 or 4 leave EDTN at 3, and 6 sets it to 5.
                if (eCreationType == pltsNauticalCreationType.NewEdition)
                {
                    if (iCurrEditionInMetaData < m_ipExportWizardPropsInternal.LastEdition)
                    {
                        ipStatusDialog.GPMessages.AddError(1, ESRI.Production.Nautical.Properties.Resources.ExportWizard_NewEditionError);
                        e.Cancel = true;
                        m_bExportInProgress = false;
                        ipStatusDialog.ProcessFinished();
                        return;
                    }
                    else if (iCurrEditionInMetaData > (m_ipExportWizardPropsInternal.LastEdition + 1))
                    {
                        miEdition.Value = iCurrEditionInMetaData - 1; // new edition - subtracted because will be changed further on;
                    }
                }
         
                // Writes the adjusted items back into the export metadata that is passed to the
                // exporter.
                m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(miEdition.ElementName,miEdition);
                m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(miUpdate.ElementName, miUpdate);

                // Instance metadata for the exporter, also used for the HUNI/DUNI/PUNI unit check.
                IInstanceS57Metadata ipInstMetadata = ipNautMetadataCollection.Next() as IInstanceS57Metadata;
                string sBaseDataSetName = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductS57Metadata).DSNM.Value.ToString();

                // The log path is the extension's XML log name for "S57Exporter" and this product
                // type, with ".xml" replaced by ".log".
                sLogFile = SystemUtilities.XMLFile_GetLogFileName(Constants.HC_NAUTICAL_EXTENSION_NAME, "S57Exporter", StaticUtilities.EnumToString.SolutionToString(m_ipExportWizardPropsInternal.ProductType));
                sLogFile = sLogFile.Replace(".xml", ".log");

                ipDebugger.SetDebugFile(sLogFile);
                ipDebugger.TurnOn();
                ipDebugger.PrintDebug(Properties.Resources.S57ExporterCommandLogLine);
                ipDebugger.PrintDebug(Properties.Resources.S57ExporterCommandLogExportReport + sBaseDataSetName);
                ipDebugger.PrintDebug(Properties.Resources.S57ExporterCommandLogLine);
                ipDebugger.AddIndent();


                ipTrackCancel.Progressor.Message = Properties.Resources.Exporting + " "
                     + m_sS57ExportFileName + "...";

                try
                {
                    IGeometry ipGeometryCov = null;
                    IGeometry ipGeometryNoCov = null;

                    // Coverage is the union of the AOIs marked UseData, and no-coverage is the
                    // union of the rest.
                    GetCoverageAndNoCoverage(ipPCatInstance, ref ipGeometryCov, ref ipGeometryNoCov);

                    // With no coverage polygon nothing is checked out or exported, and an error is
                    // reported.
                    if (!ipGeometryCov.IsEmpty)
                    {
                        string sExtractionQuery = GetExtractionQuery(ipPCatInstance);

                        // Checks out the library zip before exporting. For Update and Reissue it
                        // also extracts the previous cells into the temporary folder. A null
                        // result means the checkout failed and its message is already in
                        // errorMessages.
                        ipCKBFileChecked = CheckOutZipFile(sZIPName, ref ipPLFileRelationship, eCreationType, 
                            ipStatusDialog, ipTrackCancel, ipStepProgressor, errorMessages, e);
                        
                        if (ipCKBFileChecked != null)
                        {
                            IDesktopUtils desktopUtils = new DesktopUtilsClass();
                            IWorkspace ipOutWorkspace = null;

                            // Sample exports read from the data loaded in the focus map, not from
                            // the product's workspace.
                            if (m_ipExportWizardPropsInternal.IsSampleExport)
                            {
                                IMxDocument pMxDocument = m_ipExportWizardPropsInternal.Application.Document as IMxDocument;

                                IMap pMap = pMxDocument.FocusMap;
                                IDataset pInDs = null;
                                //Get feature layer first.
                                if (pMap.LayerCount > 0)
                                {
                                    UID pUID = new UIDClass();
                                    pUID.Value = "{40A9E885-5533-11d0-98BE-00805F7CED21}";
                                    // Walks the layers matching the UID filter, including those
                                    // inside group layers, and stops at the first one that exposes
                                    // a dataset.
                                    IEnumLayer pEnumLayer = pMxDocument.FocusMap.get_Layers(pUID, true);
                                    ILayer pLayer = null;
                                    while ((pLayer = pEnumLayer.Next()) != null)
                                    {
                                        pInDs = pLayer as IDataset;
                                        if (pInDs != null)
                                        {
                                            break;
                                        }
                                    }
                                }

                                // If no layer provides a dataset, the first standalone table in
                                // the map is tried next.
                                if (pInDs == null)
                                {
                                    ITableCollection pTableCol = pMap as ITableCollection;
                                    if (pTableCol != null && pTableCol.TableCount > 0)
                                    {
                                        pInDs = pTableCol.get_Table(0) as IDataset;
                                    }
                                }

                                if (pInDs != null)
                                {
                                    ipOutWorkspace = pInDs.Workspace;
                                }
                                else
                                {
                                    ipStatusDialog.GPMessages.AddError(0, ESRI.Production.Nautical.Properties.Resources.ExportWizard_ErrorNoFCOrTableFound);
                                    ipDebugger.PrintDebug(ESRI.Production.Nautical.Properties.Resources.ExportWizard_ErrorNoFCOrTableFound);
                                    bExportSuccessful = false;

                                }
                            }
                            else
                            {
                                // Non-sample exports read from the workspace returned for the
                                // product instance.
                                ipOutWorkspace = desktopUtils.GetCDRWorkspace((IPCatEntry)ipPCatInstance);
                            }
                            if (bExportSuccessful)
                            {
                                IInstanceCommonMetadata ipInstanceCommonMetadata = ipInstMetadata as IInstanceCommonMetadata;
                                // If any of the HUNI, DUNI or PUNI values is not "1", the export
                                // requires UCRR support in the source workspace and fails without
                                // it.
                                if ((ipInstanceCommonMetadata.HUNI.Value.ToString() != "1" || ipInstanceCommonMetadata.DUNI.Value.ToString() != "1" || ipInstanceCommonMetadata.PUNI.Value.ToString() != "1")
                                    && (!m_ipNauticalEngineUtils.IsUCRRAvailable(ipOutWorkspace)))
                                {
                                     bExportSuccessful = false;
                                     ipStatusDialog.GPMessages.AddError(0, ESRI.Production.Nautical.Properties.Resources.UCFieldsNotAvailable);
                                     ipDebugger.PrintDebug(ESRI.Production.Nautical.Properties.Resources.UCFieldsNotAvailable);
                                     
                                }
                            }
                            if (bExportSuccessful)
                            {

                                INewExporter ipNewExporter = new NewExporterClass();
                                string sPath = ((ipOutWorkspace as IDataset).FullName as IWorkspaceName).PathName;

                                // Keeps the last path segment for the message; for example,
                                // "...\data\cells.gdb" gives "cells.gdb".
                                sPath = sPath.Substring(sPath.LastIndexOf("\\") + 1);
                                string sMsg = Properties.Resources.ExportWizard_ExportingFrom + sPath;
                                ipStatusDialog.GPMessages.AddMessage(sMsg);

                                // The exporter writes its cells into OutputPathTempFolder and
                                // reports through the status dialog, the cancel tracker and the
                                // debugger.
                                ipNewExporter.Export(sBaseDataSetName, ipOutWorkspace, ipProductMetadata, ipInstMetadata, 
                                    (int)eCreationType, m_ipExportWizardPropsInternal.OutputPathTempFolder,
                                    ipGeometryCov, ipGeometryNoCov, sExtractionQuery, ipStatusDialog, ipTrackCancel, ipDebugger);

                                // Error case when updates where created but none were available

                                if (eCreationType == pltsNauticalCreationType.Update && int.Parse(ipProductMetadata.NOGR.Value.ToString()) <= 0 &&
                                    int.Parse(ipProductMetadata.NOMR.Value.ToString()) <= 0 && int.Parse(ipProductMetadata.NOLR.Value.ToString()) <= 0
                                    && int.Parse(ipProductMetadata.NOIN.Value.ToString()) <= 0 && int.Parse(ipProductMetadata.NOCN.Value.ToString()) <= 0
                                    && int.Parse(ipProductMetadata.NOED.Value.ToString()) <= 0)
                                {
                                    // Reached when all six counters are zero or less, so the
                                    // update contained no changes. Zipping is then skipped, and
                                    // the failure branch undoes the checkout.
                                    bExportSuccessful = false;
                                    ipStatusDialog.GPMessages.AddError(0, ESRI.Production.Nautical.Properties.Resources.NoUpdatesAvailble);
                                    ipDebugger.PrintDebug(ESRI.Production.Nautical.Properties.Resources.NoUpdatesAvailble);
                                }
                            }

                        }
                        else
                        {
                            bExportSuccessful = false;
                        }
                    }
                    else
                    {
                        bExportSuccessful = false;
                        ipStatusDialog.GPMessages.AddError(1, ESRI.Production.Nautical.Properties.Resources.NoCoverageAOIFound);
                    }
                }
                catch (Exception ex)
                {
                    bExportSuccessful = false;
                    string sErrorMessage;

                    // For an exception carrying this HRESULT, the resource text replaces
                    // ex.Message. Any other exception keeps its own message.
                    if (System.Runtime.InteropServices.Marshal.GetHRForException(ex) == -2147467259)
                    {
                        sErrorMessage = ESRI.Production.Nautical.Properties.Resources.UnspecifiedError;
                    }
                    else
                    {
                        sErrorMessage = ex.Message;
                    }
                    errorMessages.Add(string.Format(ESRI.Production.Nautical.Properties.Resources.ExportError, m_sS57ExportFileName, sErrorMessage));
                    errorMessages.Add(string.Format(ESRI.Production.Nautical.Properties.Resources.ExportLogFileLocation, sLogFile));

                    // An exception after a successful checkout releases the library zip right
                    // away.
                    if(ipCKBFileChecked != null)
                    {
                        ipDebugger.PrintDebug(ESRI.Production.Nautical.Properties.Resources.UndoCheckOutProductZipFile);
                        ipCKBFileChecked.UndoCheckOut();
                    }
                }



                // The export step is counted whether the export succeeded or failed.
                ipStepProgressor.Step();
                if (!ipTrackCancel.Continue())
                {
                    e.Cancel = true;
                    Directory.Delete(m_ipExportWizardPropsInternal.OutputPathTempFolder, true);
                    m_bExportInProgress = false;
                    return;
                }

                // The selected creation type is stored in the export metadata whether or not the
                // export succeeded.
                IMetadataItem ipCreationTypeItem = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductCommonMetadata).CreationType;
                ipCreationTypeItem.Value = eCreationType;
                m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(ipCreationTypeItem.ElementName, ipCreationTypeItem);
            }

            // only zip if export was successful
            if (bExportSuccessful)
            {
                // Library managers used by the replace-file branch and by the rollback after a
                // failed metadata save.
                IProductLibrary ipProductLibrary = m_ipExportWizardPropsInternal.ProductLibrary;
                ICKBFileManager ipCKBFileManager = ((ipProductLibrary as IProductEnvironment).FindComponentByName("PLEnvironment") as
                        IPLEnvironment).CKBFileManager;
                IPCatEntryFileRelationshipManager ipPCatEntryFileRelationshipManager = ((ipProductLibrary as IProductEnvironment).FindComponentByName("PCatEnvironment") as
                    IPCatEnvironment).PCatEntryFileRelationshipManager;

                IEditExtension ipEditExtension = m_ipExportWizardPropsInternal.Application.FindExtensionByName(Constants.HC_EXTENSION_NAUTICAL_EDIT) as IEditExtension;

                // Non-sample BSB exports check out the library zip only after all files have been
                // rendered. If the checkout fails, the first error is reported and the finish is
                // cancelled.
                if (!m_ipExportWizardPropsInternal.IsSampleExport && m_ipExportWizardPropsInternal.ProductType == pltsSolution.Bsb)
                {
                    ipCKBFileChecked = CheckOutZipFile(sZIPName, ref ipPLFileRelationship, eCreationType,
                        ipStatusDialog, ipTrackCancel, ipStepProgressor, errorMessages, e);
                    if (ipCKBFileChecked == null)
                    {
                        e.Cancel = true;
                        if (errorMessages.Count > 0)
                        {
                            ipStatusDialog.GPMessages.AddError(1, errorMessages[0]);
                        }
                        if (Directory.Exists(m_ipExportWizardPropsInternal.OutputPathTempFolder))
                        {
                            Directory.Delete(m_ipExportWizardPropsInternal.OutputPathTempFolder, true);
                        }
                        ipStatusDialog.ProcessFinished();
                        m_bExportInProgress = false;
                        return;
                    }
                }


                ipTrackCancel.Progressor.Message = Properties.Resources.ZIPFilesPrompt;

                foreach (FileAttachment fileAtt in m_ipExportWizardPropsInternal.FileAttachments)
                {
                    FileInfo fiSourceFileInfo = new FileInfo(fileAtt.Path + "\\" + fileAtt.FileName);
                    // Attachments are copied into the temporary folder so that they are zipped.
                    // CopyTo throws if a file with that name is already there.
                    fiSourceFileInfo.CopyTo(m_ipExportWizardPropsInternal.OutputPathTempFolder + fileAtt.FileName);
                }

                // S-65 consumption tool changes        
                if (eCreationType == pltsNauticalCreationType.Reissue)
                {
                    // For a reissue, the extracted previous update files (.001 up to UPDN) are
                    // removed before zipping, so that the archive keeps only the base cell plus
                    // the new output.
                    CleanupTempFolder(eCreationType);
                }

                // A false result from zipping releases the library zip and cancels the finish.
                bFileExists = NauticalUtils.ZipFilesInDirectory(m_ipExportWizardPropsInternal.OutputPathTempFolder, sZIPFileName);

                if (!bFileExists)
                {
                    if (ipCKBFileChecked != null)
                    {
                        ipCKBFileChecked.UndoCheckOut();
                    }

                    e.Cancel = true;
                    Directory.Delete(m_ipExportWizardPropsInternal.OutputPathTempFolder, true);
                    m_bExportInProgress = false;
                    return;
                }

                // Zip step, followed by a cancel check that also releases the library zip.
                ipStepProgressor.Step();

                if (!ipTrackCancel.Continue())
                {
                    if (ipCKBFileChecked != null)
                    {
                        ipCKBFileChecked.UndoCheckOut();
                    }

                    e.Cancel = true;
                    Directory.Delete(m_ipExportWizardPropsInternal.OutputPathTempFolder, true);
                    m_bExportInProgress = false;
                    return;
                }

                if (m_ipExportWizardPropsInternal.ProductType != pltsSolution.Bsb)
                {
                    // S-65 consumption tool changes
                    if (eCreationType == pltsNauticalCreationType.Update || eCreationType == pltsNauticalCreationType.Reissue)
                    {
                        // Removes the extracted previous cells again so that they are not moved to
                        // OutputPath. For a reissue they are already gone, and File.Delete does
                        // not throw for a missing file.
                        CleanupTempFolder(eCreationType);
                    }
                }

                
                // For BSB products the map document's file name is treated like an attachment
                // below, so a copy in the temporary folder is deleted instead of moved.
                FileInfo fiMxDoc = null;
                if (m_ipExportWizardPropsInternal.ProductType == pltsSolution.Bsb)
                {
                    fiMxDoc = new FileInfo((m_ipExportWizardPropsInternal.Application.Document as IMapDocument).DocumentFilename);
                }

                DirectoryInfo diTempFolder = new DirectoryInfo(m_ipExportWizardPropsInternal.OutputPathTempFolder);
                // Files in the temporary folder: attachments and the BSB map document are deleted,
                // and everything else is moved to OutputPath.
                foreach (FileInfo fi in diTempFolder.GetFiles())
                {
                    bool bIsAttachment = false;

                    if (m_ipExportWizardPropsInternal.ProductType == pltsSolution.Bsb && fi.Name == fiMxDoc.Name)
                    {
                        bIsAttachment = true;
                    }

                    for (int i = 0; i < m_ipExportWizardPropsInternal.FileAttachments.Count && !bIsAttachment; i++)
                    {
                        if (fi.Name == m_ipExportWizardPropsInternal.FileAttachments[i].FileName)
                        {
                            bIsAttachment = true;
                            break;
                        }
                    }

                    if (!bIsAttachment)
                    {
                        string sOutputFile = m_ipExportWizardPropsInternal.OutputPath + fi.Name;
                        try
                        {
                            // MoveTo throws if the destination already exists. Failure releases
                            // the zip, cancels, and also undoes the product checkout.
                            fi.MoveTo(sOutputFile);
                        }
                        catch (Exception uaEx)
                        {
                            // A TopMost form is used as the owner so the message appears above the
                            // status dialog.
                            System.Windows.Forms.MessageBox.Show(new System.Windows.Forms.Form { TopMost = true },
                                string.Format(ESRI.Production.Nautical.Properties.Resources.ErrorWritingOutputFile, sOutputFile, uaEx.Message),
                                ESRI.Production.Nautical.Properties.Resources.FailedWriteExportFileCaption, System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Error);

                            if (ipCKBFileChecked != null)
                            {
                                ipCKBFileChecked.UndoCheckOut();
                            }
                            e.Cancel = true;
                            Directory.Delete(m_ipExportWizardPropsInternal.OutputPathTempFolder, true);
                            m_bExportInProgress = false;

                            // New  undo product checkout

                            ipDebugger.PrintDebug(ESRI.Production.Nautical.Properties.Resources.UndoCheckOutProduct);
                            ipProduct.UndoCheckOut(ipTrackCancel, ipStatusDialog.GPMessages);
                            return;

                        }
                    }
                    else
                    {
                        File.Delete(fi.FullName);
                    }
                }

                // Non-sample exports store the zip in the product library; sample exports only
                // release the checkout.
                if (!m_ipExportWizardPropsInternal.IsSampleExport)
                {
                    ipTrackCancel.Progressor.Message = string.Format(ESRI.Production.Nautical.Properties.Resources.UploadingZIPToPL, sZIPName);

					// The check-in picks the new zip up from OutputPath, where the checked-out
					// copy was written.
					ipCKBFileChecked.CheckoutLocation = m_ipExportWizardPropsInternal.OutputPath;
          
					// The version is edition.update. Non-BSB products add revision 1 for a reissue
					// and 0 otherwise, while BSB keeps the current revision. For example, edition
					// 2, update 3 as a reissue gives 2.3.1.
					tagCDBVersionData tagVersion = ipCKBFileChecked.CurrentVersion.Version;
                    tagVersion.Major = (uint)m_iEdition;
                    tagVersion.Minor = (uint)m_iUpdate;
                    if (m_ipExportWizardPropsInternal.ProductType != pltsSolution.Bsb)
                    {
                        if (eCreationType == pltsNauticalCreationType.Reissue)
                        {
                            tagVersion.Revision = 1;
                        }else{
                            tagVersion.Revision = 0;
                        }
                    }
                    bool bReplaced = false;

                    // For edition 0 and update 1, the library file and its relationship are
                    // deleted and recreated from the new zip instead of being checked in as a
                    // version. The library is saved between these steps.
                    if (m_iEdition == 0 && m_iUpdate == 1)
                    {
                        bReplaced = true;
                        ipPCatEntryFileRelationshipManager.DeleteEntryFileRelationship(ipPLFileRelationship);
                        ipCKBFileManager.DeleteCKBFile(ipCKBFileChecked);
                        m_ipExportWizardPropsInternal.ProductLibrary.Save(ipTrackCancel, ipStatusDialog.GPMessages);
                        ICKBFile newCKBFile = ipCKBFileManager.CreateCKBFile(sZIPName, "", "zip", m_ipExportWizardPropsInternal.OutputPath, "", null);
                        m_ipExportWizardPropsInternal.ProductLibrary.Save(ipTrackCancel, ipStatusDialog.GPMessages);
                        ipPLFileRelationship = ipPCatEntryFileRelationshipManager.CreateEntryFileRelationship((IPCatEntry)m_ipExportWizardPropsInternal.PCatProduct, newCKBFile);
                        ipCKBFileChecked = newCKBFile;

                    }
                    else
                    {
                        ipCKBFileChecked.CheckInAsVersion(tagVersion, "", null, false, false, false);
                    }


                    // The local zip is removed once the library holds it.
                    File.Delete(sZIPFileName);
                    if (!bReplaced)
                    {
                        // When no zip relationship was found, or for Sentry products, version 0.1
                        // is deleted if the file has one. The edit extension is silenced around
                        // the deletion.
                        if (!m_ipExportWizardPropsInternal.FoundZipFileRelationship
                            || m_ipExportWizardPropsInternal.ProductType == pltsSolution.Sentry)
                        {
                            tagVersion = new tagCDBVersionData();
                            tagVersion.Major = 0;
                            tagVersion.Minor = 1;
                            ICKBFileVersion ipOneZeroVersion = ipCKBFileChecked.GetVersion(tagVersion);

                            if (ipOneZeroVersion != null)
                            {
                                ipEditExtension.Silence();
                                try
                                {
                                    ipCKBFileChecked.DeleteVersion(ipOneZeroVersion);
                                }
                                catch (Exception ex)
                                {
                                    ipEditExtension.Wake();
                                    bExportSuccessful = false;
                                    errorMessages.Add(string.Format(ESRI.Production.Nautical.Properties.Resources.ExportError, m_sS57ExportFileName, ex.Message));
                                }

                                ipEditExtension.Wake();
                            }
                        }
                    }

                    // Persists the check-in and any version deletion.
                    m_ipExportWizardPropsInternal.ProductLibrary.Save(ipTrackCancel, ipStatusDialog.GPMessages);

                    ipStepProgressor.Step();
                    ipStepProgressor.Message = ESRI.Production.Nautical.Properties.Resources.ExportComplete;

                    // sLogFile is non-empty only after the S-57 branch ran.
                    if (("" != sLogFile))
                    {
                        ipTrackCancel.Progressor.Message = ESRI.Production.Nautical.Properties.Resources.ExportLogFileSaved + " " + sLogFile;
                    }

                    // Saves the export metadata under the new edition and update. If that fails,
                    // the check-in is rolled back: a newly created library file is deleted, and an
                    // existing one loses its current version.
                    try
                    {
                        IMetadata ipExportMetaData = m_ipExportWizardPropsInternal.ExportProductMetadata;
                        ProductMetadataManager ipProductMetadataManager = new ProductMetadataManagerClass();
                        ipProductMetadataManager.Initialize();
                        ipProductMetadataManager.SetMetadata(m_ipExportWizardPropsInternal.PCatProduct, m_iEdition, m_iUpdate, false, eCreationType, m_ipExportWizardPropsInternal.ExportProductMetadata);
                    }
                    catch (Exception)
                    {
                        System.Windows.Forms.MessageBox.Show(
                            string.Format(ESRI.Production.Nautical.Properties.Resources.ErrorSaveExportMetadata, sZIPName), 
                            ESRI.Production.Nautical.Properties.Resources.SaveExportMetadataErrorCaption, 
                            System.Windows.Forms.MessageBoxButtons.OK, 
                            System.Windows.Forms.MessageBoxIcon.Error);
  
                        if (!m_ipExportWizardPropsInternal.FoundZipFileRelationship)
                        {
                            ipPCatEntryFileRelationshipManager.DeleteEntryFileRelationship(ipPLFileRelationship);
                            ipCKBFileManager.DeleteCKBFile(ipPLFileRelationship.CKBFile);
                            m_ipExportWizardPropsInternal.ProductLibrary.Save(ipTrackCancel, ipStatusDialog.GPMessages);
                        }else
                        {
                            ICKBFile ipCKBFile = ipPLFileRelationship.CKBFile;
                            ipCKBFile.DeleteVersion(ipCKBFile.CurrentVersion);
                        }
                    }
                }else{
                    // Nothing is checked in for a sample export, so only the checkout is undone.
                    if (ipCKBFileChecked != null && ipCKBFileChecked.Status == ckbFileStatus.ESRIProductionCKBFileCheckedOut)
                    {
                        ipCKBFileChecked.UndoCheckOut();
                    }
                }

            }
            else
            {

                // Failure branch: release a zip that is still checked out, then report the first
                // collected error as an error and the rest as messages.
                if (ipCKBFileChecked != null && ipCKBFileChecked.Status == ckbFileStatus.ESRIProductionCKBFileCheckedOut)
                {
                    ipCKBFileChecked.UndoCheckOut();
                }

                if (ipTrackCancel != null)
                {
                    if (errorMessages.Count > 0)
                    {
                        ipStatusDialog.GPMessages.AddError(1, errorMessages[0]);
                    }
                    for (int i = 1; i < errorMessages.Count; i++)
                    {
                        ipStatusDialog.GPMessages.AddMessage(errorMessages[i]);
                    }
                }
            }


            // Clean up.

            if (Directory.Exists(m_ipExportWizardPropsInternal.OutputPathTempFolder))
            {
                // Final cleanup. Exists is checked because earlier helpers may already have
                // deleted the folder.
                Directory.Delete(m_ipExportWizardPropsInternal.OutputPathTempFolder, true);
            }

            // Closes the progress and re-enables the Enter refresh.
            ipStatusDialog.ProcessFinished();
            m_bExportInProgress = false;
        }


        /// <summary>
        /// Finds the product's library zip by name or creates it, checks it out to OutputPath,
        /// extracts the previous cells for S-57 updates and reissues, deletes the local copy and
        /// advances one step. It returns null on failure with a message appended to errorMessages.
        /// After a cancel it still returns the file, already un-checked-out, with e.Cancel set.
        /// </summary>
        private ICKBFile CheckOutZipFile(string sZIPName, ref IPCatEntryFileRelationship ipPLFileRelationship, pltsNauticalCreationType eCreationType,
            IStatusDialog ipStatusDialog, ITrackCancel ipTrackCancel, IStepProgressor ipStepProgressor,
            List<string> errorMessages, System.ComponentModel.CancelEventArgs e)
        {
            // Refreshes the library first so that the relationships and check-out status reflect
            // its current contents.
            m_ipExportWizardPropsInternal.ProductLibrary.Refresh();
            IProductLibrary ipProductLibrary = m_ipExportWizardPropsInternal.ProductLibrary;
            ICKBFileManager ipCKBFileManager = ((ipProductLibrary as IProductEnvironment).FindComponentByName("PLEnvironment") as
                    IPLEnvironment).CKBFileManager;
            IPCatEntryFileRelationshipManager ipPCatEntryFileRelationshipManager = ((ipProductLibrary as IProductEnvironment).FindComponentByName("PCatEnvironment") as
                IPCatEnvironment).PCatEntryFileRelationshipManager;

            // Existing files attached to the product, searched for one whose name equals sZIPName.
            IPCatEntryFileRelationshipCollection ipPCatEntryFileRelationshipCollection = ipPCatEntryFileRelationshipManager.GetRelationshipsByEntry((IPCatEntry)m_ipExportWizardPropsInternal.PCatProduct);

            string sZIPFileName = m_ipExportWizardPropsInternal.OutputPath + sZIPName;

            ICKBFile ipCKBFileChecked = null;

            IEditExtension ipEditExtension = m_ipExportWizardPropsInternal.Application.FindExtensionByName(Constants.HC_EXTENSION_NAUTICAL_EDIT) as IEditExtension;


            // A cancellation always searches again for its own "_Cancel.zip" file. For other
            // creation types, a true value set earlier is kept.
            if (eCreationType == pltsNauticalCreationType.Cancellation)
            {
                m_ipExportWizardPropsInternal.FoundZipFileRelationship = false;
            }

            for (int i = 0; i < ipPCatEntryFileRelationshipCollection.Count; i++)
            {
                ipPLFileRelationship = ipPCatEntryFileRelationshipCollection.Item(i);

                // Match by exact file name; ipPLFileRelationship holds the match after the break.
                if (ipPLFileRelationship.CKBFile.Name == sZIPName)
                {
                    m_ipExportWizardPropsInternal.FoundZipFileRelationship = true;
                    break;
                }
            }

            // When no file matches, a one-byte placeholder is written to OutputPath. A library
            // file and a product relationship are created from it, the library is saved, and the
            // local placeholder is removed.
            if (!m_ipExportWizardPropsInternal.FoundZipFileRelationship)
            {
                ipTrackCancel.Progressor.Message = Properties.Resources.CreatingInitialZIPExportFile;
                using (FileStream fs = File.Create(sZIPFileName))
                {
                    fs.WriteByte(1);
                }
                ICKBFile ipCKBFile = ipCKBFileManager.CreateCKBFile(sZIPName, "", "zip", m_ipExportWizardPropsInternal.OutputPath, "", null);
                ipPLFileRelationship = ipPCatEntryFileRelationshipManager.CreateEntryFileRelationship((IPCatEntry)m_ipExportWizardPropsInternal.PCatProduct, ipCKBFile);
                m_ipExportWizardPropsInternal.ProductLibrary.Save(ipTrackCancel, ipStatusDialog.GPMessages);
                File.Delete(sZIPFileName);
            }

            // The library file to check out, whether it was found or just created.
            ipCKBFileChecked = ipPLFileRelationship.CKBFile;
            // A file that is not checked in is treated as checked out elsewhere. Non-BSB messages
            // name the editor and the workstation plus checkout location.
            if (ipCKBFileChecked.Status != ckbFileStatus.ESRIProductionCKBFileCheckedIn)
            {
                if (m_ipExportWizardPropsInternal.ProductType != pltsSolution.Bsb)
                {
                    string sCheckedOutZIPFilename = ipCKBFileChecked.Name;                    
                    string sCheckedOutUserName = ipCKBFileChecked.Editor;
                    
                    string sCheckedOutWorkstation = ipCKBFileChecked.Workstation + " " + ipCKBFileChecked.CheckoutLocation;
                    string sZipFileCheckedOutMsg = string.Format(ESRI.Production.Nautical.Properties.Resources.ZipFileCheckedOut, 
                                    sCheckedOutZIPFilename, sCheckedOutUserName, sCheckedOutWorkstation);
                    errorMessages.Add(sZipFileCheckedOutMsg);
                }else{
                    errorMessages.Add(string.Format(ESRI.Production.Nautical.Properties.Resources.PLFileCheckedOut, ipCKBFileChecked.Name));
                }
                Directory.Delete(m_ipExportWizardPropsInternal.OutputPathTempFolder, true);
                m_bExportInProgress = false;
                return null;
            }
            ipTrackCancel.Progressor.Message = Properties.Resources.CheckoutZIPExportFile;
            // The edit extension is silenced during the checkout and woken on both the normal and
            // the exception path.
            ipEditExtension.Silence();


            bool CheckoutOK = false;
            try
            {
                // Checks the zip out into OutputPath, which is where the unzip and the delete
                // below expect it.
                CheckoutOK = ipCKBFileChecked.CheckOut(m_ipExportWizardPropsInternal.OutputPath, null, true);
            }
            catch (Exception ex)
            {
                ipEditExtension.Wake();
                errorMessages.Add(string.Format(ESRI.Production.Nautical.Properties.Resources.ExportError, m_sS57ExportFileName, ex.Message));
                return null;
            }
            ipEditExtension.Wake();
            // A false result shows a message box, removes the temporary folder and returns null.
            if (!CheckoutOK)
            {
                System.Windows.Forms.MessageBox.Show(
                    string.Format(Properties.Resources.PLFileCheckOutFail, ipCKBFileChecked.Name), Properties.Resources.PLFileCheckOutFailCaption,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                Directory.Delete(m_ipExportWizardPropsInternal.OutputPathTempFolder, true);
                m_bExportInProgress = false;
                return null;
            }

            // S-57 updates and reissues need the previous cells in the temporary folder so the
            // exporter can build on them.
            if (m_ipExportWizardPropsInternal.ProductType != pltsSolution.Bsb)
            {
                if (eCreationType == pltsNauticalCreationType.Update || eCreationType == pltsNauticalCreationType.Reissue)
                {
                    UnzipInDirectory(m_ipExportWizardPropsInternal.OutputPathTempFolder, m_ipExportWizardPropsInternal.OutputPath + sZIPName);
                }
            }

            // Deletes the checked-out copy; WizardFinish later writes the new archive under the
            // same name.
            File.Delete(m_ipExportWizardPropsInternal.OutputPath + sZIPName);

            // Checkout step, followed by a cancel check that releases the checkout it just made.
            ipStepProgressor.Step();

            if (!ipTrackCancel.Continue())
            {
                ipCKBFileChecked.UndoCheckOut();
                e.Cancel = true;
                Directory.Delete(m_ipExportWizardPropsInternal.OutputPathTempFolder, true);
                m_bExportInProgress = false;
                return ipCKBFileChecked;
            }

            return ipCKBFileChecked;
        }

        /// <summary>
        /// Extracts ProductName.000 through ProductName.&lt;UPDN&gt; from the archive into sDir,
        /// with the UPDN taken from the previous metadata. For example, UPDN 2 extracts .000, .001
        /// and .002. Entries missing from the archive are skipped by the empty catch, and the
        /// method returns true in every case.
        /// </summary>
        public bool UnzipInDirectory(string sDir, string sInputFile)
        {
            IZipArchive ipArchive = new ZipArchiveClass();
            string sProductName = m_ipExportWizardPropsInternal.ProductName;
            int iUpDn = Convert.ToInt32((m_ipExportWizardPropsInternal.PreviousProductMetadata as IProductCommonMetadata).UPDN.Value);

            ipArchive.OpenArchive(sInputFile);

            // i.ToString("D3") pads to three digits, so 7 becomes "007".
            for (int i = 0; i < (iUpDn + 1); i++)
            {
                string sTargetName = sProductName + "." + i.ToString("D3");

                try
                {
                    ipArchive.ExtractFile(sTargetName, sDir);
                }
                catch (Exception)
                {
                }
            }

            // The archive is closed after the loop, because each failed extraction is caught
            // inside it.
            ipArchive.CloseArchive();
            return true;
        }

        //New cleanup to support S-63 consumption tool changes.
        private void CleanupTempFolder(pltsNauticalCreationType eCreationType)
        {
            // Deletes the previous cells that UnzipInDirectory extracted. Files .001 through
            // .<UPDN> are always deleted, and .000 only for an update. Higher-numbered files are
            // left in place; with a previous UPDN of 3, .001 to .003 are removed.
            string sTempBaseFile = m_ipExportWizardPropsInternal.OutputPathTempFolder + m_ipExportWizardPropsInternal.ProductName;
            int iUpDn = Convert.ToInt32((m_ipExportWizardPropsInternal.PreviousProductMetadata as IProductCommonMetadata).UPDN.Value);

            // A reissue keeps the base cell .000 so that it goes into the zip.
            if (eCreationType == pltsNauticalCreationType.Update)
            {
                // Delete new data set file
                File.Delete(sTempBaseFile + ".000");
            }

            // The loop starts at 1; with UPDN 0 it does nothing.
            for (int i = 1; i < (iUpDn + 1); i++)
            {
                File.Delete(sTempBaseFile + "." + i.ToString("D3"));
            }
        }

        /// <summary>
        /// Returns the WHERE clause of the product-network SQL statement for this instance, or ""
        /// when there is no statement or no inner statement. The result is passed to the exporter.
        /// </summary>
        private string GetExtractionQuery(IPCatInstance ipPCatInstance)
        {
            string sExtractionQuery = "";
            IProductLibrary ipPLib = m_ipExportWizardPropsInternal.ProductLibrary;
            IPNEnvironment ipPNEnv = (ipPLib as IProductEnvironment).FindComponentByName("PNEnvironment") as IPNEnvironment;
            IPCatClassVersionDatasetRelationshipManager ipPCatClsVatDstRelationshipManager = ((ipPLib as IProductEnvironment).FindComponentByName("PCatEnvironment") as
                IPCatEnvironment).PCatClassVersionDatasetRelationshipManager;

            // Uses the default class version of the instance's product class.
            IPCatClassVersion ipPCatClassVersion = ipPCatInstance.ParentProduct.ParentSeries.ParentClass.DefaultClassVersion;
            // Only the first dataset relationship of that class version and the first AOI of the
            // instance are used.
            IPCatClassVersionDatasetRelationship ipPCatClassVerDataSetRel = ipPCatClsVatDstRelationshipManager.GetRelationshipsByClassVersion(ipPCatClassVersion).Item(0);

            IPNSQLStatement ipSQLStatement = (ipPNEnv as IPNUtils).GetSQLStatement(ipPCatClassVerDataSetRel, (IPCatEntry)ipPCatInstance.RelatedAOIs.Item(0));

            if (ipSQLStatement != null)
            {
                IPLTSSQLStatement ipPltsSQLStatement = ipSQLStatement.SQLStatement;
                if (ipPltsSQLStatement != null)
                {
                    sExtractionQuery = ipPltsSQLStatement.WhereClause;
                }
            }

            return sExtractionQuery;
        }

        /// <summary>
        /// Splits the instance's AOIs by UseData into two geometry bags and unions each bag into
        /// one polygon. Both polygons use the spatial reference of the first AOI. An empty bag
        /// gives an empty polygon, which the caller checks for coverage.
        /// </summary>
        private void GetCoverageAndNoCoverage(IPCatInstance ipPCatInstance, ref IGeometry ipGeometryCov, ref IGeometry ipGeometryNoCov)
        {
            string sProductId = ((m_ipExportWizardPropsInternal.ExportProductMetadata as IProductS57Metadata) as IProductCommonMetadata).ProductID.Value.ToString();

            // The spatial reference of the first AOI is applied to both bags and both result
            // polygons so that the union works in one system.
            ISpatialReference ipExportSpatialRef = ipPCatInstance.RelatedAOIs.Item(0).Shape.SpatialReference;

            IGeometryBag ipGeometryBagCov = new GeometryBagClass() as IGeometryBag;
            ipGeometryBagCov.SpatialReference = ipExportSpatialRef;
            IGeometryCollection ipGeometryCollectionCov = ipGeometryBagCov as IGeometryCollection;

            IGeometryBag ipGeometryBagNoCov = new GeometryBagClass() as IGeometryBag;
            ipGeometryBagNoCov.SpatialReference = ipExportSpatialRef;
            IGeometryCollection ipGeometryCollectionNoCov = ipGeometryBagNoCov as IGeometryCollection;

            for (int i = 0; i < ipPCatInstance.RelatedAOIs.Count; i++)
            {
                IPCatAOI ipPCatAOI = ipPCatInstance.RelatedAOIs.Item(i);
                // Type.Missing for both position arguments appends each geometry at the end of the
                // bag.
                object oMissingBefore = Type.Missing;
                object oMissingAfter = Type.Missing;

                // AOIs with UseData go to the coverage bag, and all others to the no-coverage bag.
                if (ipPCatAOI.UseData)
                {
                    ipGeometryCollectionCov.AddGeometry(ipPCatAOI.Shape, ref oMissingBefore, ref oMissingAfter);
                }else{
                    ipGeometryCollectionNoCov.AddGeometry(ipPCatAOI.Shape, ref oMissingBefore, ref oMissingAfter);
                }
            }

            IPolygon ipPolygonNew = new PolygonClass() as IPolygon;
            ipPolygonNew.SpatialReference = ipExportSpatialRef;
            ITopologicalOperator2 ipTopoOperator = ipPolygonNew as ITopologicalOperator2;

            IEnumGeometry ipEnumGeom = ipGeometryBagCov as IEnumGeometry;
            // ConstructUnion replaces the empty polygon with the union of every geometry in the
            // bag.
            ipTopoOperator.ConstructUnion(ipEnumGeom);

            // Simplification runs only when the union is not already known to be simple.
            if(ipTopoOperator.IsKnownSimple == false)
            {
                ipPolygonNew.SimplifyPreserveFromTo();
                ipTopoOperator.Simplify();
            }

            ipGeometryCov = ipPolygonNew;

            // A fresh polygon is needed because the first one is now returned as the coverage.
            ipPolygonNew = new PolygonClass() as IPolygon; 
            ipPolygonNew.SpatialReference = ipExportSpatialRef;
            ipTopoOperator = ipPolygonNew as ITopologicalOperator2;
            ipEnumGeom = ipGeometryBagNoCov as IEnumGeometry;
            ipTopoOperator.ConstructUnion(ipEnumGeom);

            if (ipTopoOperator.IsKnownSimple == false)
            {
                ipPolygonNew.SimplifyPreserveFromTo();
                ipTopoOperator.Simplify();
            }

            ipGeometryNoCov = ipPolygonNew;

        }

    }
}
