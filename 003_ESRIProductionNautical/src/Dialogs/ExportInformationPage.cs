/*
 * Collects the export settings for a nautical product export wizard and passes them on through the
 * wizard's shared properties object. These settings are the creation type, the output directory, a
 * sample-export flag and a list of attached files. The constructor binds a sortable list of
 * attachments to the grid. The Load handler fetches the properties object from the hosting
 * ExportWizard, fills the creation-type list and shows the stored output path. Every later handler
 * writes through that properties object, so Load must run before any of them. On Next, the output
 * path is validated and then the export metadata items are rewritten according to the product type
 * and the chosen creation type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.Production.Nautical;
using System.Runtime.InteropServices.ComTypes;

namespace ESRI.Production.Nautical.Dialogs
{
    /// <summary>
    /// Wizard page whose controls feed the export wizard's internal properties; the field that
    /// reaches those properties is only assigned in the Load handler.
    /// </summary>
    [Guid("98CC221E-D7C4-4EF3-80A4-834BBE343286")]
    public class ExportInformationPage : ESRI.Production.Nautical.Controls.WizardPage
    {
        /// <summary>
        /// Attachment list shared by reference with the grid's DataSource, the FileAttachments
        /// property and the wizard properties, so an edit to it is visible through all three.
        /// </summary>
        private SortableBindingList<FileAttachment> m_listFileAttachments;        
        /// <summary>
        /// Internal view of the hosting ExportWizard's properties, assigned on Load and read by
        /// every event handler and by the metadata update on Next.
        /// </summary>
        private ESRI.Production.Nautical.Wizards.ExportWizard.IExportWizardPropertiesInternal m_ipExportWizardPropsInternal;
        private string m_sTitleBase = ESRI.Production.Nautical.Properties.Resources.ExportInformation;
        /// <summary>
        /// Sets the page title and subtitle, builds the designer controls, then binds the
        /// attachment list to the grid.
        /// </summary>
        public ExportInformationPage()
        {
            Title = ESRI.Production.Nautical.Properties.Resources.ExportInformation;
            Subtitle = ESRI.Production.Nautical.Properties.Resources.ExportInformationPageSubtitle;

            // Must come before the binding code, because the grid and its FileName and Path
            // columns are created here.
            InitializeComponent();

            try
            {
                //Initialize list of file attachments and edit mask.
                //7.7.2 The first time initializing this page, create the binding list. The second time around, clear it.
                //since the Attachment requirement doesn't go away, so we need to clear this list.
                if (m_listFileAttachments == null)
                {
                    // In a freshly constructed page the field is still null at this point, so this
                    // branch creates the list and wires the grid.
                    m_listFileAttachments = new SortableBindingList<FileAttachment>();
                    // Turning off column generation keeps only the two designer columns; each is
                    // tied to a FileAttachment property through DataPropertyName.
                    dgvFileAttachments.AutoGenerateColumns = false;
                    dgvFileAttachments.DataSource = (m_listFileAttachments);
                    // Columns are looked up by the Name given in InitializeComponent, so renaming
                    // a designer column breaks this lookup.
                    dgvFileAttachments.Columns["FileName"].DataPropertyName = "FileName";
                    dgvFileAttachments.Columns["FileName"].HeaderText = ESRI.Production.Nautical.Properties.Resources.ExportInformationFileNameHeader;
                    dgvFileAttachments.Columns["Path"].DataPropertyName = "Path";
                }
                else
                {
                    m_listFileAttachments.Clear();
                }
            }
            catch (Exception ex)
            {
                // A failure here is only traced, and the page is still constructed, possibly with
                // an unbound grid.
                System.Diagnostics.Trace.WriteLine(ex.Message, "Error constructing ExportInformationPage");                
            }
        }

        /// <summary>
        /// Returns the same list instance the grid shows, not a copy, so callers see additions and
        /// removals as they happen.
        /// </summary>
        public BindingList<FileAttachment> FileAttachments
        {
            get
            {
                return m_listFileAttachments;
            }
        }

        

        /// <summary>
        /// Resolves the wizard properties and initialises the controls from them; the casts require
        /// the host wizard to be an ExportWizard.
        /// </summary>
        private void ExportInformationPage_Load(object sender, EventArgs e)
        {
            ESRI.Production.Nautical.Controls.BaseWizardSheet baseSheet = GetWizard() as ESRI.Production.Nautical.Controls.BaseWizardSheet;
            // This assignment happens outside the try block, so if the host is not an ExportWizard
            // the failure is not caught here.
            m_ipExportWizardPropsInternal = (baseSheet as ExportWizard).ExportWizardProperties as ESRI.Production.Nautical.Wizards.ExportWizard.IExportWizardPropertiesInternal;

            //if map is empty, sample export is not possible - warn the user 
            ESRI.ArcGIS.Carto.IMap focusMap = (m_ipExportWizardPropsInternal.Application.Document as ESRI.ArcGIS.ArcMapUI.IMxDocument).FocusMap;
            // Sample export is disabled only when the focus map has neither layers nor tables;
            // either one alone keeps the checkbox enabled.
            if (focusMap.LayerCount <= 0 && (focusMap as ESRI.ArcGIS.Carto.ITableCollection).TableCount <= 0)
            {
                chkSampleExport.Text = ESRI.Production.Nautical.Properties.Resources.ExportWizard_SampleExportDisabled;
                chkSampleExport.Enabled = false;
            }

            toolTip1.SetToolTip(this.chkSampleExport, ESRI.Production.Nautical.Properties.Resources.SampleExportToolTip);

            try
            {
                // Every product type other than catalog gets the alternative caption for the
                // creation-type group box.
                if (m_ipExportWizardPropsInternal.ProductType != pltsNauticalProductType.pltsNautProdCatalog)
                {
                    //8.3 bug NIM090339 - When exporting directly to the Nautical Database for the first time, the box should read 
                    //  "Data Set Record Type" instead of "Initial Creation Type". 
                    grpBoxExportType.Text = ESRI.Production.Nautical.Properties.Resources.DataSetRecordType;
                }

                // Title becomes the product alias followed by the resource text, e.g. "Chart1"
                // plus a space plus the export-information text.
                this.Title = m_ipExportWizardPropsInternal.PCatProduct.Alias + " " + ESRI.Production.Nautical.Properties.Resources.ExportInformation;
                for (int i = 0; i < m_ipExportWizardPropsInternal.CreationTypes.Count; i++)
                {
                    cboExportType.Items.Add(m_ipExportWizardPropsInternal.CreationTypes[i]);
                }
                // Selecting index 0 raises SelectedIndexChanged, which stores the first creation
                // type and marks it as changed. With no creation types this line throws, and the
                // catch skips loading the output path.
                cboExportType.SelectedIndex = 0;

                txtExportPath.Text = m_ipExportWizardPropsInternal.OutputPath;
                // An empty stored path is not flagged here; ValidateOutputPath reports it when
                // Next is pressed.
                if ((txtExportPath.Text != "") && (!NauticalUtils.CanWriteToDirectory(m_ipExportWizardPropsInternal.OutputPath)))
                {
                    exportPathErrorProvider.SetError(txtExportPath, ESRI.Production.Nautical.Properties.Resources.WritePermissionError);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message, "Error initializing ExportInformationPage");
            }
        }

        private void ExportInformationPage_SetActive(object sender, CancelEventArgs e)
        {
            // Requests the Next button state each time this page becomes active.
            SetWizardButtons(ESRI.Production.Nautical.Controls.WizardButtons.Next);
        }

        /// <summary>
        /// Adds every existing file picked in the multi-select dialog. A file already in the list
        /// is reported in its own message box and skipped; the others are appended.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            bool isDuplicate = false;
            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                foreach (string sFilePath in openFileDialog1.FileNames)
                {
                    // Paths that no longer exist are skipped silently, without any message.
                    if (File.Exists(sFilePath))
                    {
                        FileInfo fileInfo = new FileInfo(sFilePath);
                        FileAttachment fileAttachment = new FileAttachment(sFilePath);
                        
                        //Make sure this file hasn't already been added to the list.
                        isDuplicate = false;
                        // Duplicate detection relies on FileAttachment.IsEqual against the new
                        // file's FileInfo, checked one entry at a time.
                        foreach (FileAttachment fileInList in m_listFileAttachments)
                        {
                            if (fileInList.IsEqual(fileInfo))
                            {
                                isDuplicate = true;
                                break;
                            }
                        }
                        if (isDuplicate)
                        {
                            MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.ErrorFileAlreadyAttached + sFilePath, ESRI.Production.Nautical.Properties.Resources.FileAlreadyAttachedCaption, MessageBoxButtons.OK);
                        }
                        else
                        {
                            m_listFileAttachments.Add(fileAttachment);
                            // A newly added item is appended to the underlying list, so its row is
                            // the grid's last row. That row's error icon text is taken from the
                            // attachment's IDataErrorInfo.Error.
                            dgvFileAttachments.Rows[dgvFileAttachments.RowCount - 1].ErrorText = (fileAttachment as IDataErrorInfo).Error;
                            // Reassigns the same list instance after each add so the wizard
                            // properties hold the current attachments.
                            m_ipExportWizardPropsInternal.FileAttachments = m_listFileAttachments;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes every selected row's bound attachment; the grid uses full-row selection, so
        /// selected cells map to whole rows.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow dgvRow in dgvFileAttachments.SelectedRows)
            {
                m_listFileAttachments.Remove((dgvRow.DataBoundItem as FileAttachment));
            }
            // Pushes the updated list back to the wizard properties even when no rows were
            // selected.
            m_ipExportWizardPropsInternal.FileAttachments = m_listFileAttachments;
        }

        /// <summary>
        /// Stores the chosen item and sets the changed flag, so the next WizardNext reapplies
        /// creation-type metadata once.
        /// </summary>
        private void cboExportType_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_ipExportWizardPropsInternal.SelectedCreationType = (cboExportType.SelectedItem as ObjectComboBoxItem);
            m_ipExportWizardPropsInternal.IsSelectedCreationTypeChanged = true;
        }

        /// <summary>
        /// Lets the user pick the output folder; the read-only text box is filled only from this
        /// dialog or from Load.
        /// </summary>
        public void btnLoadPath_Click(object sender, EventArgs e)
        {
            // The dialog starts at the stored path only when that directory still exists.
            if (Directory.Exists(m_ipExportWizardPropsInternal.OutputPath))
            {
                folderBrowserDialog1.SelectedPath = m_ipExportWizardPropsInternal.OutputPath;
            }

            if (folderBrowserDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                txtExportPath.Text = folderBrowserDialog1.SelectedPath;
                // The text box always shows the picked folder, but the wizard property is updated
                // only when the folder exists and is writable. Next validates the text box again.
                if (ValidateOutputPath(txtExportPath.Text) == true)
                {
                    m_ipExportWizardPropsInternal.OutputPath = txtExportPath.Text;
                }
            }     
        }

        /// <summary>
        /// Validates the output path and then sets the export metadata for the chosen creation
        /// type. Validation failure cancels navigation before any metadata is touched.
        /// </summary>
        private void ExportInformationPage_WizardNext(object sender, ESRI.Production.Nautical.Controls.WizardPageEventArgs e)
        {
            //Check for errors first - Empty/non versioned geodatabase, non-existing output directory, or no write permissions
            //Make sure not to update metadata if this is the case. 
            //ValidateOutputPath will set the errorText appropriately.
            if (!ValidateOutputPath(txtExportPath.Text))
            {
                e.Cancel = true;
                return;                
            }

            try
            {
                // The selected item's CustomObject string must match a pltsNauticalCreationType
                // member name, or Enum.Parse throws and the catch below ends the update.
                pltsNauticalCreationType creationType = (pltsNauticalCreationType)Enum.Parse(typeof(pltsNauticalCreationType), m_ipExportWizardPropsInternal.SelectedCreationType.CustomObject.ToString());

                if (m_ipExportWizardPropsInternal.PreviousProductMetadata == null) //Should Never happen
                {
                    MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.MissingProductMetadata, ESRI.Production.Nautical.Properties.Resources.ProductMetadataException, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                
                // Reapplies the export-type metadata only after the selection changed; clearing
                // the flag stops a later Next with the same choice from repeating it.
                if (m_ipExportWizardPropsInternal.IsSelectedCreationTypeChanged)
                {
                    //Exporting a new cycle: copy creationtype to Metadata attrs
                    m_ipExportWizardPropsInternal.SetExportMetadataByExportType(creationType);
                    m_ipExportWizardPropsInternal.IsSelectedCreationTypeChanged = false;
                }

                // Catalog products only stamp the edition date and adjust the edition and update
                // numbers. Every other product type takes the S-57 branch below.
                if (m_ipExportWizardPropsInternal.ProductType == pltsNauticalProductType.pltsNautProdCatalog)
                {
                    // Edition date is set to today's date, with no time of day, on every Next for
                    // catalog products.
                    IMetadataItem editionDateItem = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductChartMetadata).EditionDate;
                    editionDateItem.Value = DateTime.Today;
                    m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(editionDateItem.ElementName, editionDateItem);

                    switch (creationType)
                    {
                        // With LastEdition 3 this sets EDTN to 4 and resets UPDN to 0.
                        case pltsNauticalCreationType.pltsNewEdition:
                            IMetadataItem edtnItem = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductCommonMetadata).EDTN;
                            edtnItem.Value = m_ipExportWizardPropsInternal.LastEdition + 1;
                            m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(edtnItem.ElementName, edtnItem);

                            IMetadataItem updnItem = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductCommonMetadata).UPDN;
                            updnItem.Value = 0;
                            m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(updnItem.ElementName, updnItem);
                            break;
                        // With LastUpdate 5 this sets UPDN to 6 and leaves EDTN unchanged; other
                        // creation types change neither number here.
                        case pltsNauticalCreationType.pltsNewUpdate:
                            updnItem = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductCommonMetadata).UPDN;
                            updnItem.Value = m_ipExportWizardPropsInternal.LastUpdate + 1;
                            m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(updnItem.ElementName, updnItem);
                            break;
                    }
                }
                else
                {
                    // The previous issue date is kept in isdt before today's date replaces it; the
                    // reissue case later restores that old value as the update-applied date.
                    IMetadataItem issueDateItem = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductS57Metadata).ISDT; //required //support 8.0
                    object isdt = issueDateItem.Value;
                    issueDateItem.Value = DateTime.Today;
                    m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(issueDateItem.ElementName, issueDateItem);

                    // UADT is set to today here; the update and translate cases later clear it,
                    // and the reissue case replaces it with the old issue date.
                    IMetadataItem updateAppliedDateItem = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductS57Metadata).UADT; //optional //support 8.0
                    updateAppliedDateItem.Value = DateTime.Today;
                    m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(updateAppliedDateItem.ElementName, updateAppliedDateItem);

                    // PROF gets a first value from the solution type, and iS101ProfileID gets a
                    // second one. The second value replaces PROF only for the update and translate
                    // creation types.
                    IMetadataItem profileItem = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductS57Metadata).PROF;

                    //8.2: Support S101 profile update
                    int iS101ProfileID = 2;
                    // For example, a tide solution sets PROF to 4 for new product, new edition or
                    // reissue, but to 5 for update or translate.
                    switch (m_ipExportWizardPropsInternal.ExportProductMetadata.SolutionType)
                    {
                        case pltsSolution.pltsSolutionRNC:
                        case pltsSolution.pltsSolutionRNCecdis:
                            profileItem.Value = 1;
                            iS101ProfileID = 2;
                            break;
                        case pltsSolution.pltsSolutionRecPracticeTide:
                            profileItem.Value = 4; //Return value is 5
                            iS101ProfileID = 5;
                            break;
                        case pltsSolution.pltsSolutionRecPracticeWater:
                            profileItem.Value = 6; //Return value is 7
                            iS101ProfileID = 7;
                            break;
                        case pltsSolution.pltsSolutionRecPracticeCurrent:
                            profileItem.Value = 10; //Return value is 11
                            iS101ProfileID = 11;
                            break;
                        case pltsSolution.pltsSolutionRecPracticeIRCS:
                            profileItem.Value = 12; //Return value is 13
                            iS101ProfileID = 13;
                            break;
                        case pltsSolution.pltsSolutionRecPracticeIROC:
                            profileItem.Value = 16; //Return value is 17
                            iS101ProfileID = 17;
                            break;
                        case pltsSolution.pltsSolutionRecPracticeWatL:
                            profileItem.Value = 18; //Return value is 19
                            iS101ProfileID = 19;
                            break;
                        // Unlisted solution types get PROF 1 and keep iS101ProfileID at its
                        // initial 2, the same pair as the RNC cases.
                        default:
                            profileItem.Value = 1;
                            break;
                    }
                    // PROF is written now, so new-product, new-edition and reissue exports keep
                    // this first value.
                    m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(profileItem.ElementName, profileItem);

                    // Each case rewrites EDTN, UPDN, EXPP, UADT and PROF as needed; a creation
                    // type without a case keeps the dates and PROF set above.
                    switch (creationType)
                    {
                        // A new product always starts at edition 1, update 0; EXPP is not touched
                        // in this case.
                        case pltsNauticalCreationType.pltsNewProduct:
                            IMetadataItem edtnItem = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductCommonMetadata).EDTN;
                            edtnItem.Value = 1; //first edition

                            m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(edtnItem.ElementName, edtnItem);

                            IMetadataItem updnItem = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductCommonMetadata).UPDN;
                            updnItem.Value = 0; //first update

                            m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(updnItem.ElementName, updnItem);

                            break;
                        // With LastEdition 3 this produces edition 4, update 0, and EXPP 1.
                        case pltsNauticalCreationType.pltsNewEdition:
                            edtnItem = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductCommonMetadata).EDTN;
                            edtnItem.Value = m_ipExportWizardPropsInternal.LastEdition + 1;
                            m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(edtnItem.ElementName, edtnItem);

                            updnItem = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductCommonMetadata).UPDN;
                            updnItem.Value = 0; //new edition so set update number = 0

                            m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(updnItem.ElementName, updnItem);

                            //S-57 Past Presentation = 1, Do not modify
                            IMetadataItem expp = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductS57Metadata).EXPP;
                            // EXPP is fixed at 1 for new editions and reissues, and at 2 for
                            // updates and translations.
                            expp.Value = 1; 
                            m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(expp.ElementName, expp);
                            break;
                        // With LastUpdate 5 this produces UPDN 6 with EXPP 2, a cleared UADT and
                        // the alternative profile ID.
                        case pltsNauticalCreationType.pltsNewUpdate:
                            updnItem = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductCommonMetadata).UPDN;
                            updnItem.Value = m_ipExportWizardPropsInternal.LastUpdate + 1;

                            m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(updnItem.ElementName, updnItem);

                            expp = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductS57Metadata).EXPP; //required
                            expp.Value = 2;
                            m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(expp.ElementName, expp);

                            updateAppliedDateItem = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductS57Metadata).UADT;
                            // Clearing UADT overrides the today's date written before the switch.
                            updateAppliedDateItem.Value = null;
                            m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(updateAppliedDateItem.ElementName, updateAppliedDateItem);

                            profileItem = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductS57Metadata).PROF;
                            // Overwrites the PROF value already written before the switch; e.g. a
                            // water solution moves from 6 to 7.
                            profileItem.Value = iS101ProfileID; //Copy the iS101ProfileID value determined above
                            m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(profileItem.ElementName, profileItem);
                            break;
                        // Reissue keeps the last edition and update numbers unchanged and sets
                        // UADT to the issue date saved before this Next.
                        case pltsNauticalCreationType.pltsReissue:
                            edtnItem = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductCommonMetadata).EDTN;
                            edtnItem.Value = m_ipExportWizardPropsInternal.LastEdition;

                            m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(edtnItem.ElementName, edtnItem);

                            updnItem = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductCommonMetadata).UPDN;
                            updnItem.Value = m_ipExportWizardPropsInternal.LastUpdate;

                            m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(updnItem.ElementName, updnItem);

                            expp = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductS57Metadata).EXPP; //required
                            expp.Value = 1;
                            m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(expp.ElementName, expp);

                            updateAppliedDateItem = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductS57Metadata).UADT;
                            // isdt holds the ISDT value read before it was set to today, so a
                            // reissue records the earlier issue date here.
                            updateAppliedDateItem.Value = isdt;
                            m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(updateAppliedDateItem.ElementName, updateAppliedDateItem);
                            break;
                        // Translation sets EDTN to 0 and advances UPDN, e.g. LastUpdate 2 gives
                        // UPDN 3, with the same EXPP, UADT and PROF handling as an update.
                        case pltsNauticalCreationType.pltsTranslate:
                            edtnItem = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductCommonMetadata).EDTN;
                            edtnItem.Value = 0;

                            m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(edtnItem.ElementName, edtnItem);

                            updnItem = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductCommonMetadata).UPDN;
                            updnItem.Value = m_ipExportWizardPropsInternal.LastUpdate + 1;

                            m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(updnItem.ElementName, updnItem);

                            expp = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductS57Metadata).EXPP; //required
                            expp.Value = 2;
                            m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(expp.ElementName, expp);

                            updateAppliedDateItem = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductS57Metadata).UADT;
                            updateAppliedDateItem.Value = null;
                            m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(updateAppliedDateItem.ElementName, updateAppliedDateItem);

                            profileItem = (m_ipExportWizardPropsInternal.ExportProductMetadata as IProductS57Metadata).PROF;
                            profileItem.Value = iS101ProfileID;  //Copy the iS101ProfileID value determined above
                            m_ipExportWizardPropsInternal.ExportProductMetadata.SetItem(profileItem.ElementName, profileItem);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the metadata updates at that point without cancelling
                // navigation; items written before it keep their new values.
                ex.ToString();
            }
        }

        /// <summary>
        /// Returns true only when the path is non-empty, names an existing directory and passes
        /// NauticalUtils.CanWriteToDirectory. Each false result leaves its own message on the error
        /// provider.
        /// </summary>
        private bool ValidateOutputPath(string sOutputPath)
        {
            //clear the current error
            exportPathErrorProvider.SetError(txtExportPath, string.Empty);

            // The earlier error is cleared first so a stale message never remains after a later
            // check passes.
            if (sOutputPath == "")
            {
                exportPathErrorProvider.SetError(txtExportPath, ESRI.Production.Nautical.Properties.Resources.MustSpecifyOutputPath);
                return false;
            }

            //Make sure output directory exists, and, if not, we have write permissions to create it.
            if (Directory.Exists(sOutputPath))
            {
                // An existing directory still fails when the write-permission check returns false.
                if (! NauticalUtils.CanWriteToDirectory(sOutputPath))
                {
                    exportPathErrorProvider.SetError(txtExportPath, ESRI.Production.Nautical.Properties.Resources.WritePermissionError);
                    return false;
                }
            }
            else
            {
                // A missing directory is rejected; nothing here creates it.
                exportPathErrorProvider.SetError(txtExportPath, ESRI.Production.Nautical.Properties.Resources.DirectoryDoesntExist);
                return false;
            }
            // Reaching this point means the error provider was cleared above and nothing set it
            // again.
            return true;
        }

        /// <summary>
        /// Mirrors the checkbox straight into the wizard properties on every toggle, including a
        /// toggle caused by code.
        /// </summary>
        private void chkSampleExport_CheckedChanged(object sender, EventArgs e)
        {
            m_ipExportWizardPropsInternal.IsSampleExport = chkSampleExport.Checked;
        }

        /// <summary>
        /// Header clicks sort the grid through SortableBindingList, and row ErrorText belongs to
        /// the row, not the item. This handler recomputes it from each row's bound item.
        /// </summary>
        private void dgvFileAttachments_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            for (int i = 0; i < dgvFileAttachments.RowCount; i++)
            {
                // Every bound item must implement IDataErrorInfo, otherwise the cast yields null
                // and reading Error throws.
                dgvFileAttachments.Rows[i].ErrorText = (dgvFileAttachments.Rows[i].DataBoundItem as IDataErrorInfo).Error;
            }
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ErrorProvider exportPathErrorProvider;
        private System.Windows.Forms.GroupBox grpBoxExportType;
        private System.Windows.Forms.ComboBox cboExportType;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.GroupBox grpBoxAttachFiles;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.DataGridView dgvFileAttachments;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.BindingSource exportInformationPageBindingSource;
        private System.Windows.Forms.BindingSource exportWizardBindingSource;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button btnLoadPath;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtExportPath;
        private System.Windows.Forms.CheckBox chkSampleExport;
        private System.Windows.Forms.ToolTip toolTip1;
        /// <summary>
        /// The constructor finds these two columns by their Name values "FileName" and "Path".
        /// </summary>
        private ESRI.Production.Desktop.MaskedTextBoxColumn FileName;
        private ESRI.Production.Desktop.MaskedTextBoxColumn Path;

        /// <summary>
        /// The components container owns the error provider, the binding sources and the tooltip,
        /// so disposing it releases them; child controls are left to the base class.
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
        /// Builds the controls. The path box is read-only, so a path arrives only from the folder
        /// dialog. The file dialog allows several files at once. The grid is read-only with
        /// full-row selection, and both columns use automatic sorting, which calls the list's sort
        /// overrides.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportInformationPage));
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnLoadPath = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txtExportPath = new System.Windows.Forms.TextBox();
            this.grpBoxAttachFiles = new System.Windows.Forms.GroupBox();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.dgvFileAttachments = new System.Windows.Forms.DataGridView();
            this.FileName = new ESRI.Production.Desktop.MaskedTextBoxColumn();
            this.Path = new ESRI.Production.Desktop.MaskedTextBoxColumn();
            this.grpBoxExportType = new System.Windows.Forms.GroupBox();
            this.chkSampleExport = new System.Windows.Forms.CheckBox();
            this.cboExportType = new System.Windows.Forms.ComboBox();
            this.exportPathErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.exportInformationPageBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.exportWizardBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox3.SuspendLayout();
            this.grpBoxAttachFiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFileAttachments)).BeginInit();
            this.grpBoxExportType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.exportPathErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.exportInformationPageBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.exportWizardBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.AddExtension = false;
            this.openFileDialog1.Multiselect = true;
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.btnLoadPath);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.txtExportPath);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // btnLoadPath
            // 
            resources.ApplyResources(this.btnLoadPath, "btnLoadPath");
            this.btnLoadPath.Name = "btnLoadPath";
            this.btnLoadPath.UseVisualStyleBackColor = true;
            this.btnLoadPath.Click += new System.EventHandler(this.btnLoadPath_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // txtExportPath
            // 
            resources.ApplyResources(this.txtExportPath, "txtExportPath");
            this.txtExportPath.Name = "txtExportPath";
            this.txtExportPath.ReadOnly = true;
            // 
            // grpBoxAttachFiles
            // 
            this.grpBoxAttachFiles.Controls.Add(this.btnRemove);
            this.grpBoxAttachFiles.Controls.Add(this.btnAdd);
            this.grpBoxAttachFiles.Controls.Add(this.dgvFileAttachments);
            resources.ApplyResources(this.grpBoxAttachFiles, "grpBoxAttachFiles");
            this.grpBoxAttachFiles.Name = "grpBoxAttachFiles";
            this.grpBoxAttachFiles.TabStop = false;
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // dgvFileAttachments
            // 
            this.dgvFileAttachments.AllowUserToAddRows = false;
            this.dgvFileAttachments.AllowUserToDeleteRows = false;
            this.dgvFileAttachments.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvFileAttachments.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvFileAttachments.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.FileName,
            this.Path});
            resources.ApplyResources(this.dgvFileAttachments, "dgvFileAttachments");
            this.dgvFileAttachments.Name = "dgvFileAttachments";
            this.dgvFileAttachments.ReadOnly = true;
            this.dgvFileAttachments.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvFileAttachments.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvFileAttachments_ColumnHeaderMouseClick);
            // 
            // FileName
            // 
            this.FileName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.FileName, "FileName");
            this.FileName.Name = "FileName";
            this.FileName.ReadOnly = true;
            this.FileName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // Path
            // 
            this.Path.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.Path, "Path");
            this.Path.Name = "Path";
            this.Path.ReadOnly = true;
            this.Path.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // grpBoxExportType
            // 
            this.grpBoxExportType.Controls.Add(this.chkSampleExport);
            this.grpBoxExportType.Controls.Add(this.cboExportType);
            resources.ApplyResources(this.grpBoxExportType, "grpBoxExportType");
            this.grpBoxExportType.Name = "grpBoxExportType";
            this.grpBoxExportType.TabStop = false;
            // 
            // chkSampleExport
            // 
            resources.ApplyResources(this.chkSampleExport, "chkSampleExport");
            this.chkSampleExport.Name = "chkSampleExport";
            this.chkSampleExport.UseVisualStyleBackColor = true;
            this.chkSampleExport.CheckedChanged += new System.EventHandler(this.chkSampleExport_CheckedChanged);
            // 
            // cboExportType
            // 
            this.cboExportType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboExportType.FormattingEnabled = true;
            resources.ApplyResources(this.cboExportType, "cboExportType");
            this.cboExportType.Name = "cboExportType";
            this.cboExportType.SelectedIndexChanged += new System.EventHandler(this.cboExportType_SelectedIndexChanged);
            // 
            // exportPathErrorProvider
            // 
            this.exportPathErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.AlwaysBlink;
            this.exportPathErrorProvider.ContainerControl = this;
            // 
            // exportInformationPageBindingSource
            // 
            this.exportInformationPageBindingSource.DataSource = typeof(ExportInformationPage);
            // 
            // exportWizardBindingSource
            // 
            this.exportWizardBindingSource.DataSource = typeof(ExportWizard);
            // 
            // ExportInformationPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.grpBoxAttachFiles);
            this.Controls.Add(this.grpBoxExportType);
            this.Name = "ExportInformationPage";
            this.SetActive += new System.ComponentModel.CancelEventHandler(this.ExportInformationPage_SetActive);
            this.WizardNext += new ESRI.Production.Nautical.Controls.WizardPageEventHandler(this.ExportInformationPage_WizardNext);
            this.Load += new System.EventHandler(this.ExportInformationPage_Load);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.grpBoxAttachFiles.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvFileAttachments)).EndInit();
            this.grpBoxExportType.ResumeLayout(false);
            this.grpBoxExportType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.exportPathErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.exportInformationPageBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.exportWizardBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }

    /// <summary>
    /// BindingList that sorts in place on one property, which the grid uses when its column headers
    /// are clicked.
    /// </summary>
    [ComVisible(false)]
    public class SortableBindingList< T > : BindingList< T > {
        /// <summary>
        /// Reported through IsSortedCore; true only after a sort on an IComparable property.
        /// </summary>
        private bool m_bIsSorted;
        /// <summary>
        /// Last requested direction, kept even when the sort was skipped.
        /// </summary>
        private ListSortDirection m_Direction;
        /// <summary>
        /// Last requested sort property, kept even when the sort was skipped.
        /// </summary>
        private PropertyDescriptor m_Property;

        protected override PropertyDescriptor SortPropertyCore {
            get { return m_Property; }
        }

        protected override bool SupportsSortingCore {
            get { return true; }
        }

        protected override bool IsSortedCore {
            get { return m_bIsSorted; }
        }

        protected override ListSortDirection SortDirectionCore {
            get { return m_Direction; }
        }

        /// <summary>
        /// Only clears the sorted flag; the items keep their current order.
        /// </summary>
        protected override void RemoveSortCore() {
            m_bIsSorted = false;
        }

        /// <summary>
        /// Records the requested property and direction, then reorders the underlying items when
        /// the property type implements IComparable.
        /// </summary>
        protected override void ApplySortCore( PropertyDescriptor property, ListSortDirection direction ) {
            m_Property = property;
            m_Direction = direction;
            // Items is the wrapped IList, which is a List<T> when the list is created with the
            // default constructor, so List.Sort can be used.
            List< T > list = Items as List< T >;
            // The interface is found by its name, so a property type that implements only the
            // generic IComparable<T> is not sorted.
            if ( property.PropertyType.GetInterface( "IComparable" ) != null ) {
                // Null handling: when x is non-null, x is compared with y; when only x is null, y
                // is compared with x and the sign is flipped; two nulls compare equal. For an
                // ascending sort with x null and y "a", "a".CompareTo(null) is positive, flipped
                // to negative, so nulls come first.
                list.Sort( ( x, y ) => property.GetValue( x ) != null ? ((IComparable) property.GetValue(x)).CompareTo( property.GetValue( y ) ) * ( direction == ListSortDirection.Descending ? -1 : 1 ) : property.GetValue( y ) != null ? ((IComparable) property.GetValue(y)).CompareTo( property.GetValue( x ) ) * ( direction == ListSortDirection.Descending ? 1 : -1 ) : 0 );
                m_bIsSorted = true;
            } else { m_bIsSorted = false; }
        }
    }
}
