/*
 * Gathers the state an export wizard shares across its steps for one catalogued product. The
 * constructor only fetches the product library. Initialize must run next. It reads the product's
 * latest metadata and refuses, with a message box and a false return, when the export cannot go
 * ahead. Otherwise it chooses the product type and wizard title and fills the list of creation
 * types the user may pick from. Once a type is chosen, SetExportMetadataByExportType builds the
 * export metadata from the previous metadata. OutputPath saves each value to the user's property
 * store and makes a fresh temporary subfolder name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Dialogs;
using ESRI.Production.Nautical.Engine;
using ESRI.Production.Nautical.Geoprocessing.Export_Dataset;
using ESRI.Production.Nautical.Properties;
using ESRI.Production.Nautical.Utilities;
using ESRI.ArcGIS.Framework;
using System.ComponentModel;
using ESRI.ArcGIS.Output;
namespace ESRI.Production.Nautical.Wizards.ExportWizard
{
	/// <summary>
	/// The other wizard steps read most of these properties and write several of them. ExportFiles,
	/// FileAttachments, InstanceWorkspaces and the flags are only stored here.
	/// </summary>
	[Guid("DEE8A399-8844-4C41-93BB-CDE898E7A92C")]
	public sealed class ExportWizardProperties : IExportWizardPropertiesInternal, IExportWizardProperties
	{
		#region class private members
		/// <summary>
		/// Initialize compares the predecessor metadata's SolutionType with this value. A match
		/// takes the chart branch, and the same value is cast to pltsSolution to become the product
		/// type.
		/// </summary>
		private const int ChartSolutionType = 1003;
		private IPropertySetArray m_iPropertySetArray = new PropertySetArrayClass();
		private ESRI.Production.Engine.ICKBFileCollection _ipCKBFileCollection;
		private int m_hWndParent;
		private IProductLibrary m_ipProductLibrary;
		private IPCatProduct m_ipPCatProduct;
		private pltsSolution m_eProductType;
		private string m_sWizardTitle;
		private List<ObjectComboBoxItem> m_lstCreationTypes = new List<ObjectComboBoxItem>();
		private ObjectComboBoxItem m_cboItemSelectedCreationType;
		private INauticalMetadata m_ipPreviousProductMetadata;//the data from which we are export
		private INauticalMetadata m_ipExportProductMetadata;//the metadata describing this export
		/// <summary>
		/// The output path always ends in a backslash unless it is empty. The setter below keeps
		/// the temporary folder as a subfolder of it.
		/// </summary>
		private string m_strOutputPath = "";
		private string m_strOutputPathTempFolder = "";
		/// <summary>
		/// Stays null until a caller assigns InstanceWorkspaces.
		/// </summary>
		private List<KeyValuePair<string, IWorkspace>> m_lstKvpInstanceWorkspaces = null;
		private ESRI.ArcGIS.Framework.IApplication m_ipApp;
		private BindingList<FileAttachment> m_ipFileAttachments = new BindingList<FileAttachment>();
		private List<IExport> m_listExportFiles = new List<IExport>();
		/// <summary>
		/// Initialize fills these two from the predecessor's EDTN and UPDN values.
		/// </summary>
		private int m_nLastEdition;
		private int m_nLastUpdate;
		private bool m_bIsSampleExport = false;
		private bool m_blnIsSelectedCreationTypeChanged = true;
        private bool m_bFoundZipFileRelationship = false;
        #endregion
        /// <summary>
        /// The extension is looked up by name through the application properties. If it is not
        /// found, the as-cast yields null and reading ProductLibrary throws.
        /// </summary>
        public ExportWizardProperties()
        {
            IFrameworkExtension ipFrameworkExtension = new ArcApplicationPropertiesClass().ExtensionManager.FindExtension(Constants.HC_PRODUCTIONFRAMEWORK_EXTENSION_NAME) as IFrameworkExtension;
            m_ipProductLibrary = ipFrameworkExtension.ProductLibrary;
        }
        /// <summary>
        /// Returns false after telling the user why, for each condition that blocks an export, and
        /// true when the wizard can go on. Unexpected exceptions are shown and then thrown again.
        /// </summary>
        public bool Initialize(int hWnd, IPCatProduct ipPCatProduct, ESRI.Production.Engine.ICKBFileCollection pCKBFileCollection, ESRI.ArcGIS.Framework.IApplication ipApp)
		{
			m_hWndParent = hWnd;

			// Used only as the owner window of the message boxes below.
			System.Windows.Forms.NativeWindow nw = System.Windows.Forms.NativeWindow.FromHandle(new System.IntPtr(m_hWndParent));
			m_ipPCatProduct = ipPCatProduct;
            _ipCKBFileCollection = pCKBFileCollection;
            m_ipApp = ipApp;
          
            // This assigns through the property, not the field. The stored path therefore gets its
            // trailing backslash, is written back to the user store and gets a new temporary
            // folder.
            OutputPath = LoadCurrentUserValue();

			try
			{
				IProductMetadataManager ipProductMetadataManager = new ProductMetadataManagerClass();
				ipProductMetadataManager.Initialize();
				// With no published version, the export continues only if one or two versions
				// exist. Zero versions or three or more stop it here.
				INauticalMetadata ipPredecessorProductMetadata = ipProductMetadataManager.GetLastPublished(m_ipPCatProduct);
				if (ipPredecessorProductMetadata == null)
				{
					INauticalMetadataInfoCollection colAllVersions = ipProductMetadataManager.GetAllVersions(m_ipPCatProduct);
					if (colAllVersions == null || colAllVersions.Count == 0)
					{
						MessageBox.Show(nw, Resources.MissingProductMetadata, Resources.ProductMetadataException, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
					if (colAllVersions.Count > 2)
					{
						MessageBox.Show(nw, Resources.MultipleMetadataException, Resources.ProductMetadataException, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
				}

				// The latest version is used from here on, whether or not it was published, and it
				// replaces the last-published value fetched above.
				ipPredecessorProductMetadata = ipProductMetadataManager.GetLatestVersion(m_ipPCatProduct);
				m_ipPreviousProductMetadata = ipPredecessorProductMetadata;

				// Any solution type other than the chart value goes through full validation: the
				// outstanding-export check, configuration loading and unit checks.
				if ((int)ipPredecessorProductMetadata.SolutionType != ChartSolutionType)
				{
					m_nLastEdition = Convert.ToInt32(((IProductCommonMetadata)ipPredecessorProductMetadata).EDTN.Value);
					m_nLastUpdate = Convert.ToInt32(((IProductCommonMetadata)ipPredecessorProductMetadata).UPDN.Value);
					IProductConfigurationManager ipProductConfigurationManager = new ProductConfigurationManagerClass();
					IProductConfiguration ipProductConfiguration = null;

					IProductCommonMetadata ipProductCommonMetadata = (IProductCommonMetadata)ipPredecessorProductMetadata;

					// New-dataset and partial-revision products skip the check below. Every other
					// creation type is refused while the latest version is still unpublished, so
					// only one export can be pending at a time.
					bool bCheckForClosingCertificate = true;

					pltsNauticalCreationType eCreationType = (pltsNauticalCreationType)ipProductCommonMetadata.CreationType.Value;

					if (eCreationType == pltsNauticalCreationType.pltsNauticalCreationNewDataset || eCreationType == pltsNauticalCreationType.pltsNauticalCreationPartialRevision)
					{
						bCheckForClosingCertificate = false;
					}

					if (bCheckForClosingCertificate && Convert.ToInt32(ipProductCommonMetadata.Published.Value) == Constants.NAUTICAL_PUBLISHED_DOMAIN_FALSE)
					{
						MessageBox.Show(nw, "Product already exported! Publish or reject this export to create another.", Resources.ExportWizard, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return false;
					}
					IProductS57Metadata ipPredecessorProductS57Metadata = (IProductS57Metadata)ipPredecessorProductMetadata;
					// The PRSP value picks which product configuration is loaded and which title
					// is shown. A failed load stops the wizard. The default case sets the invalid
					// solution, leaves ipProductConfiguration null and leaves the title unset.
					switch (Convert.ToInt32(ipPredecessorProductS57Metadata.PRSP.Value))
					{
						case Constants.ENCSolutionType:
							try
							{
								ipProductConfiguration = (ESRI.Production.Engine.IProductConfiguration)ipProductConfigurationManager.LoadProductFromPMPropertiesXml(pltsSolution.ENCSolutionType);
							}
							catch (Exception)
							{
								MessageBox.Show(nw, "There was a problem loading the product configuration file. The exporter will be unable to continue.", Resources.ExportWizard, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
							m_eProductType = pltsSolution.ENCSolutionType;
							m_sWizardTitle = Resources.ENC + " " + Resources.ExportWizard;
							break;
						case Constants.MFFSolutionType:
							try
							{
								ipProductConfiguration = (ESRI.Production.Engine.IProductConfiguration)ipProductConfigurationManager.LoadProductFromPMPropertiesXml(pltsSolution.MFFSolutionType);
							}
							catch (Exception)
							{
								MessageBox.Show(nw, "There was a problem loading the product configuration file. The exporter will be unable to continue.", Resources.ExportWizard, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
							m_eProductType = pltsSolution.MFFSolutionType;
							m_sWizardTitle = Resources.MFF + " " + Resources.ExportWizard;
							break;
						case Constants.RALSolutionType:
							try
							{
								ipProductConfiguration = (ESRI.Production.Engine.IProductConfiguration)ipProductConfigurationManager.LoadProductFromPMPropertiesXml(pltsSolution.RALSolutionType);
							}
							catch (Exception)
							{
								MessageBox.Show(nw, "There was a problem loading the product configuration file. The exporter will be unable to continue.", Resources.ExportWizard, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
							m_eProductType = pltsSolution.RALSolutionType;
							m_sWizardTitle = Resources.RAL + " " + Resources.ExportWizard;
							break;
						case Constants.LBOSolutionType:
							try
							{
								ipProductConfiguration = (ESRI.Production.Engine.IProductConfiguration)ipProductConfigurationManager.LoadProductFromPMPropertiesXml(pltsSolution.LBOSolutionType);
							}
							catch (Exception)
							{
								MessageBox.Show(nw, "There was a problem loading the product configuration file. The exporter will be unable to continue.", Resources.ExportWizard, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
							m_eProductType = pltsSolution.LBOSolutionType;
							m_sWizardTitle = Resources.LBO + " " + Resources.ExportWizard;
							break;
						case Constants.CLBSolutionType:
							try
							{
								ipProductConfiguration = (ESRI.Production.Engine.IProductConfiguration)ipProductConfigurationManager.LoadProductFromPMPropertiesXml(pltsSolution.CLBSolutionType);
							}
							catch (Exception)
							{
								MessageBox.Show(nw, "There was a problem loading the product configuration file. The exporter will be unable to continue.", Resources.ExportWizard, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
							m_eProductType = pltsSolution.CLBSolutionType;
							m_sWizardTitle = Resources.CLB + " " + Resources.ExportWizard;
							break;
						case Constants.ESBSolutionType:
							try
							{
								ipProductConfiguration = (ESRI.Production.Engine.IProductConfiguration)ipProductConfigurationManager.LoadProductFromPMPropertiesXml(pltsSolution.ESBSolutionType);
							}
							catch (Exception)
							{
								MessageBox.Show(nw, "There was a problem loading the product configuration file. The exporter will be unable to continue.", Resources.ExportWizard, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
							m_eProductType = pltsSolution.ESBSolutionType;
							m_sWizardTitle = Resources.ESB + " " + Resources.ExportWizard;
							break;
						case Constants.SBOSolutionType:
							try
							{
								ipProductConfiguration = (ESRI.Production.Engine.IProductConfiguration)ipProductConfigurationManager.LoadProductFromPMPropertiesXml(pltsSolution.SBOSolutionType);
							}
							catch (Exception)
							{
								MessageBox.Show(nw, "There was a problem loading the product configuration file. The exporter will be unable to continue.", Resources.ExportWizard, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
							m_eProductType = pltsSolution.SBOSolutionType;
							m_sWizardTitle = Resources.SBO + " " + Resources.ExportWizard;
							break;
						case Constants.AMLSolutionType:
							try
							{
								ipProductConfiguration = (ESRI.Production.Engine.IProductConfiguration)ipProductConfigurationManager.LoadProductFromPMPropertiesXml(pltsSolution.AMLSolutionType);
							}
							catch (Exception)
							{
								MessageBox.Show(nw, "There was a problem loading the product configuration file. The exporter will be unable to continue.", Resources.ExportWizard, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
							m_eProductType = pltsSolution.AMLSolutionType;
							// Unlike the other cases, this title starts with literal text rather
							// than a resource.
							m_sWizardTitle = "AML 3.0 " + Resources.ExportWizard;
							break;
						case Constants.IDENCSolutionType:
							try
							{
								ipProductConfiguration = (ESRI.Production.Engine.IProductConfiguration)ipProductConfigurationManager.LoadProductFromPMPropertiesXml(pltsSolution.IDENCSolutionType);
							}
							catch (Exception)
							{
								MessageBox.Show(nw, "There was a problem loading the product configuration file. The exporter will be unable to continue.", Resources.ExportWizard, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
							m_eProductType = pltsSolution.IDENCSolutionType;
							m_sWizardTitle = Resources.IENC + " " + Resources.ExportWizard;
							break;
						default:
							m_eProductType = pltsSolution.pltsInvalidSolution;
							break;
					}

					//initialize the unit conversion
					IUnitConversionCustObj usrClass = new UnitConversionCustObjClass() as IUnitConversionCustObj;
					// The configuration loaded in the switch drives the unit conversion object
					// that is checked in the next two steps.
					usrClass.Initialize(ipProductConfiguration);

					try
					{
						// A failure here is reported as a Product Library setting problem, not
						// passed on to the caller.
						usrClass.GetCKB();
					}
					catch (Exception)
					{
						MessageBox.Show(nw ,"Please set valid Product Library in PLTS Nautical Properties", Resources.ExportWizard, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}

					try
					{
						// Unit settings are checked only when IsUCRRAvailable reports true for the
						// product's CDR workspace. An exception from the workspace lookup or from
						// validation gives the unit-settings message.
						IWorkspace ws = new DesktopUtilsClass().GetCDRWorkspace(ipPCatProduct);
						if (new NauticalEngineUtilsClass().IsUCRRAvailable(ws))
							usrClass.ValidateUnitSettings();
					}
					catch (Exception)
					{
						MessageBox.Show(nw, "Please set valid Unit Conversion settings in PLTS Nautical Properties", Resources.ExportWizard, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}

					// The combo items depend on the predecessor's creation type. New-dataset and
					// partial-revision predecessors get two items, and the first one shows the
					// new-dataset text but carries the supplemental-information value.
					if (eCreationType == pltsNauticalCreationType.pltsNauticalCreationNewDataset || eCreationType == pltsNauticalCreationType.pltsNauticalCreationPartialRevision)
					{
						m_lstCreationTypes.Add(new ObjectComboBoxItem(Resources.ExportTypeNewDataset, pltsNauticalCreationType.pltsNauticalCreationSupplementalInformation));
						m_lstCreationTypes.Add(new ObjectComboBoxItem(Resources.ExportTypeNewEdition, pltsNauticalCreationType.pltsNauticalCreationNewEdition));
					}
					else
					{
						m_lstCreationTypes.Add(new ObjectComboBoxItem(Resources.ExportTypeNewEdition, pltsNauticalCreationType.pltsNauticalCreationNewEdition));
						m_lstCreationTypes.Add(new ObjectComboBoxItem(Resources.ExportTypeUpdate, pltsNauticalCreationType.pltsNauticalCreationUpdate));
						// Reissue is offered only after at least one update and only if the
						// predecessor is not itself a reissue. With UPDN 3 on an update, the list
						// holds new edition, update, reissue and cancel. With UPDN 0 it holds only
						// three.
						if (Convert.ToInt32(ipProductCommonMetadata.UPDN.Value) > 0 && eCreationType != pltsNauticalCreationType.pltsNauticalCreationReissue)
						{
							m_lstCreationTypes.Add(new ObjectComboBoxItem(Resources.ExportTypeReissue, pltsNauticalCreationType.pltsNauticalCreationReissue));
						}
						m_lstCreationTypes.Add(new ObjectComboBoxItem(Resources.ExportTypeCancel, pltsNauticalCreationType.pltsNauticalCreationCancellation));
					}
				}
				else
				{
                    //In the case of IENC, solution.xml says it was catalog created as ENC.
                    //However, the acutal product is IENC.
                    //Therefore only an update from a previous published IENC can be created.

                    IProductCommonMetadata ipProductCommonMetadata = (IProductCommonMetadata)ipPredecessorProductMetadata;
                    // This branch skips the published check, configuration loading and unit
                    // validation, and offers only new edition and update.
                    m_nLastEdition = Convert.ToInt32(ipProductCommonMetadata.EDTN.Value);
                    m_nLastUpdate = Convert.ToInt32(ipProductCommonMetadata.UPDN.Value);

                    m_lstCreationTypes.Add(new ObjectComboBoxItem(Resources.ExportTypeNewEdition, pltsNauticalCreationType.pltsNauticalCreationNewEdition));
                    m_lstCreationTypes.Add(new ObjectComboBoxItem(Resources.ExportTypeUpdate, pltsNauticalCreationType.pltsNauticalCreationUpdate));

                    m_eProductType = (pltsSolution)ChartSolutionType;
                    m_sWizardTitle = Resources.Chart + " " + Resources.ExportWizard;
				}

			}
			catch (Exception e)
			{
                // The message has no caption and no owner window, unlike the other messages in
                // this method.
                System.Windows.Forms.MessageBox.Show(e.Message,"", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				throw e;
			}

			return true;

		}

		/// <summary>
		/// The setter replaces the whole list, so any caller still holding the old list no longer
		/// sees changes made here.
		/// </summary>
		public List<IExport> ExportFiles
		{
		    get
		    {
		        return m_listExportFiles;
		    } 
            set
            {
                m_listExportFiles = value;
            }
		}
        public int hWnd
		{
			get { return m_hWndParent; }
		}

		public IProductLibrary ProductLibrary
		{
			get { return m_ipProductLibrary; }
		}
		public IPCatProduct PCatProduct
		{
			get { return m_ipPCatProduct; }
		}
		public ESRI.Production.Engine.ICKBFileCollection ipCKBFileCollection
		{
			get { return _ipCKBFileCollection; }
		}
        /// <summary>
        /// Reads the alias of the product passed to Initialize. Before that call the product is
        /// null and this getter throws.
        /// </summary>
        public string ProductName
        {
            get
            {
                return m_ipPCatProduct.Alias;
            }
        }
		public pltsSolution ProductType
		{
			get { return m_eProductType; }
		}
		public string WizardTitle
		{
			get { return m_sWizardTitle; }
		}
		public List<ObjectComboBoxItem> CreationTypes
		{
			get { return m_lstCreationTypes; }
		}
		public ObjectComboBoxItem SelectedCreationType
		{
			get { return m_cboItemSelectedCreationType; }
			set { m_cboItemSelectedCreationType = value; }
		}
		public INauticalMetadata PreviousProductMetadata
		{
			get { return m_ipPreviousProductMetadata; }
			set { m_ipPreviousProductMetadata = value; }
		}
		public INauticalMetadata ExportProductMetadata
		{
			get { return m_ipExportProductMetadata; }
			set { m_ipExportProductMetadata = value; }
		}

		/// <summary>
		/// Every assignment creates a new GUID, so the temporary folder changes even when the same
		/// path is set again. For example, "C:\Out" becomes "C:\Out\" and the temporary folder
		/// becomes "C:\Out\" plus a hyphenated GUID and a trailing backslash. An empty value stays
		/// empty, so the temporary folder is just the GUID followed by a backslash.
		/// </summary>
		public string OutputPath
		{
			get { return m_strOutputPath; }
			set
			{
				m_strOutputPath = value;
				if (m_strOutputPath.Length > 0 && !m_strOutputPath.EndsWith("\\"))
				{
					m_strOutputPath += "\\";
				}
				SaveCurrentUserValue(m_strOutputPath);
				// Use GUID for top-level temp folder
				m_strOutputPathTempFolder = m_strOutputPath + System.Guid.NewGuid().ToString("D") + "\\";
			}
		}
		public string OutputPathTempFolder
		{
			get { return m_strOutputPathTempFolder; }
		}
		/// <summary>
		/// The setter replaces the whole binding list, so any control bound to the old list does
		/// not see the new one.
		/// </summary>
		public BindingList<FileAttachment> FileAttachments
		{
			get { return m_ipFileAttachments; }
			set { m_ipFileAttachments = value; }
		}
		public List<KeyValuePair<string, IWorkspace>> InstanceWorkspaces
		{
			get { return m_lstKvpInstanceWorkspaces; }
			set {m_lstKvpInstanceWorkspaces = value; }
		}

		public ESRI.ArcGIS.Framework.IApplication Application
		{
			get {return this.m_ipApp;}
			set {this.m_ipApp = value;}
		}
		
		public int LastEdition
		{
			get { return m_nLastEdition; }
			set { m_nLastEdition = value; }
		}
		public int LastUpdate
		{
			get { return m_nLastUpdate; }
			set { m_nLastUpdate = value; }
		}
		public bool IsSampleExport
		{
			get { return m_bIsSampleExport; }
			set { m_bIsSampleExport = value; }
		}
		/// <summary>
		/// Starts true, so the first selection counts as a change until a caller clears the flag.
		/// </summary>
		public bool IsSelectedCreationTypeChanged
		{
			get { return m_blnIsSelectedCreationTypeChanged; }
			set { m_blnIsSelectedCreationTypeChanged = value; }
		}
		public bool FoundZipFileRelationship
		{
			get { return m_bFoundZipFileRelationship; }
			set { m_bFoundZipFileRelationship = value; }
		}

		/// <summary>
		/// Needs the previous metadata set by Initialize or by PreviousProductMetadata. The five
		/// derived types get new metadata copied from the previous version and marked unpublished.
		/// New-dataset and partial-revision reuse the previous metadata object itself, so the
		/// creation type written at the end changes the previous metadata as well. Any other value
		/// keeps whatever export metadata was already there.
		/// </summary>
		public void SetExportMetadataByExportType(pltsNauticalCreationType eCreationType)
		{
			IProductMetadataManager ipProductMetadataManager = new ProductMetadataManagerClass();
			ipProductMetadataManager.Initialize();

			switch (eCreationType)
			{
				case pltsNauticalCreationType.pltsNauticalCreationSupplementalInformation:
				case pltsNauticalCreationType.pltsNauticalCreationNewEdition:
				case pltsNauticalCreationType.pltsNauticalCreationUpdate:
				case pltsNauticalCreationType.pltsNauticalCreationReissue:
				case pltsNauticalCreationType.pltsNauticalCreationCancellation:
					m_ipExportProductMetadata = ipProductMetadataManager.CreateMetadataFromExisting(m_ipPreviousProductMetadata, eCreationType);
					// Marking the new metadata unpublished is what makes Initialize refuse a
					// further export until this one is published or rejected.
					IMetadataItem itemPublished = ((IProductCommonMetadata)m_ipExportProductMetadata).Published;
					itemPublished.Value = Constants.NAUTICAL_PUBLISHED_DOMAIN_FALSE;
					m_ipExportProductMetadata.SetItem(itemPublished.ElementName, itemPublished);
					break;
				case pltsNauticalCreationType.pltsNauticalCreationNewDataset:
				case pltsNauticalCreationType.pltsNauticalCreationPartialRevision:
					m_ipExportProductMetadata = m_ipPreviousProductMetadata;
					break;
			}
			//set the type
			IMetadataItem itemCreationType = ((IProductCommonMetadata)m_ipExportProductMetadata).CreationType;
			itemCreationType.Value = eCreationType;
			m_ipExportProductMetadata.SetItem(itemCreationType.ElementName, itemCreationType);
		}

		/// <summary>
		/// Stores the value under the nautical properties group, where LoadCurrentUserValue reads
		/// it back the next time the wizard starts.
		/// </summary>
		private void SaveCurrentUserValue(string strValue)
		{
			IPropertyManager pm = new PropertyManagerClass();
			pm.SetStringProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_EXPORT_OUTPUT_PATH, strValue);
		}

		/// <summary>
		/// Returns an empty string when the property has never been saved. The OutputPath setter
		/// keeps an empty value as it is.
		/// </summary>
		private string LoadCurrentUserValue()
		{
			string result = "";
			IPropertyManager pm = new PropertyManagerClass();
			if (pm.DoesPropertyExist(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_EXPORT_OUTPUT_PATH))
			{
				result = pm.GetStringProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_EXPORT_OUTPUT_PATH);
			}
			return result;
		}
	}
}
