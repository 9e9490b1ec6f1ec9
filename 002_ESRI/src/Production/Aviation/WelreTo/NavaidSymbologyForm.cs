/*
 * Dialog that runs the navaid symbology process on the checked product catalog instance for a
 * chosen product: E, AAC or AP, mapped to ENROUTE, AACDTD and AP1B. The constructor builds every
 * representation rule name the NAVAIDS feature class must carry. Each name is stored in upper case
 * with -1 as a not-yet-found code. Initialize then matches these names against the rule ID field's
 * coded value domain, copies missing rules from the Navaids category of Enroute.style, and returns
 * false if some are still absent. The string overload of GetNavaidSymbology builds names in the
 * same pattern as these keys. OK passes the instance and the selected product to apNavaidSymbology
 * and then shows the result statistics.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.esriSystem;
//Production
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.Production.Aeronautical.Desktop.Forms;
using ESRI.Production.Aviation.WelreTo.NavaidSymbology;
using System.Runtime.InteropServices;
namespace ESRI.Production.Aviation.WelreTo
{
    [ComVisible(true)]
    [Guid("151CCCC7-8AA6-42B6-A725-AFA423E7D261")]
    [ClassInterface(ClassInterfaceType.None)]
    public partial class NavaidSymbologyForm : AeroProductBaseDialog
    {
        #region Class Constants
        const string c_str_SymbologyFieldName = "Symbology";
        #endregion

        #region Displayed Captions
        const string c_strFeaturesToProcess = "Features to Process";
        const string c_strFeaturesUpToDate = "Features Up-to-date";
        const string c_strFeaturesUpdated = "Features Updated";
        #endregion

        #region Class Private Data members
        private struct WaypointInfo
        {
            public bool Collocated;
            public string Freq_Class;
            public bool IsMileageBreakdown;
        }
        /// <summary>
        /// Index of the representation rule ID field, set by Initialize; it stays -1 when NAVAIDS
        /// has no representation class.
        /// </summary>
        private int m_iSymbologyFieldIndex = -1;
        private Dictionary<aeroNavaidsSymbology, String> m_strEnumToRuleNameDictionary = new Dictionary<aeroNavaidsSymbology, string>();
        /// <summary>
        /// Maps each navaid subtype enum value except NULL to its enum name; the string overload of
        /// GetNavaidSymbology uses that name as the first part of a rule name.
        /// </summary>
        private Dictionary<aeroNavaidsSubtype, String> m_strEnumToNavaidsSubTypeNameDictionary = new Dictionary<aeroNavaidsSubtype, string>();
        private Dictionary<String, int> m_ipRuleNames = new Dictionary<string, int>();
        /// <summary>
        /// Required rule names in upper case, mapped to their code in the rule ID domain. A value
        /// of -1 means the rule was not found yet; the constructor adds the keys and Initialize
        /// fills in the codes.
        /// </summary>
        private Dictionary<String, int> m_ipRuleNames2 = new Dictionary<string, int>();
        private Dictionary<string, string> m_ipReplaceDictionary = new Dictionary<string, string>() { { "_NonCompulsory", ", NCRP" }, { "_Compulsory", ", CRP" }, { "_OffRoute", ", OffRoute" }, { "_MB", ", MB" }, { "_OnRoute", ", OnRoute" } };
        /// <summary>
        /// Middle parts of E and AAC rule names: off route, or on route with a compulsory,
        /// non-compulsory or mileage-breakdown mark.
        /// </summary>
        private List<string> m_ipTypeList = new List<string>() { "OF", "CRP, ON", "NCRP, ON", "MB, ON" };
        /// <summary>
        /// Product codes are listed in the combo and appended to rule names, keyed to product
        /// names; the AP1B entry has its own rule pattern.
        /// </summary>
        private Dictionary<string, string> m_ipProductDictionary = new Dictionary<string, string>() { { "E", "ENROUTE" }, { "AAC", "AACDTD" }, { "AP", "AP1B" } };
        /// <summary>
        /// Suffixes of AP1B rule names; each already ends with the AP product code.
        /// </summary>
        private List<string> m_ipAP1BTypeList = new List<string>() { "OFAP", "ONAP" };
        /// <summary>
        /// Only these subtypes get AP1B rules; the test compares the upper-cased enum name against
        /// this list.
        /// </summary>
        private List<string> m_ipAP1BFCSubTypeList = new List<string>() { "TACAN", "UHF_NDB", "VOR", "VOR_DME", "VORTAC" };

        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor method
        /// </summary>
        public NavaidSymbologyForm()
            :
            base()
        {
            try
            {
                // Required for Windows Form Designer support
                InitializeComponent();

                #region E, AAC products
                // Every enum name except NULL yields four E keys and four AAC keys. For a name
                // such as VOR these are 'VOR, OFE', 'VOR, CRP, ONE', 'VOR, NCRP, ONE', 'VOR, MB,
                // ONE', and the same four with AAC in place of E.
                string[] strArrayFCSubType = Enum.GetNames(typeof(aeroNavaidsSubtype));
                // Avoiding the first row Null in enum aeroNavaidsSubtype
                foreach (string strFCSubtype in strArrayFCSubType)
                {
                    // The NULL member gets no rules; the comparison is case-insensitive.
                    if (strFCSubtype.ToUpper() == "NULL") continue;
                    #region Add E_Products,AAC Products Enum values to also Rules dictionary
                    List<string> m_ipTypeListForProduct = new List<string>();
                    foreach (string str in m_ipTypeList)
                    {
                        m_ipTypeListForProduct.Add(String.Format("{0}, {1}", strFCSubtype, str));
                    }
                    foreach (string str in m_ipTypeListForProduct)
                    {
                        foreach (KeyValuePair<string, string> kp in m_ipProductDictionary)
                        {
                            // AP1B rules use the separate pattern below, so only the E and AAC
                            // codes are appended here.
                            if (kp.Value.ToUpper() == "AP1B") continue;
                            // Dictionary.Add throws on a repeated key; the catch below then
                            // reports it and Initialize is not reached.
                            m_ipRuleNames2.Add(String.Format("{0}{1}", str, kp.Key).ToUpper(), -1);
                        }
                    }
                    #endregion
                    #region Add AP1B Products Enum values to also Rules dictionary
                    if (m_ipAP1BFCSubTypeList.Contains(strFCSubtype.ToUpper()))
                    {
                        foreach (string strAp in m_ipAP1BTypeList)
                        {
                            // AP1B keys have only an off or on route part with the AP code
                            // attached, such as 'VOR, OFAP' and 'VOR, ONAP'. The subtype part
                            // keeps the enum name's own casing.
                            m_ipRuleNames2.Add(String.Format("{0}, {1}", strFCSubtype, strAp.ToUpper()), -1);
                        }
                    } 
                    #endregion
                    // reverse; resolve string value to Enum value for Dictionary map
                    aeroNavaidsSubtype eNavFCSubtype = (aeroNavaidsSubtype)Enum.Parse(typeof(aeroNavaidsSubtype), strFCSubtype);

                    // ear marked for Enum based Symbolization
                    if (!m_strEnumToNavaidsSubTypeNameDictionary.ContainsKey(eNavFCSubtype))
                    {
                        // Fills the subtype-to-name map that the string overload of
                        // GetNavaidSymbology reads.
                        m_strEnumToNavaidsSubTypeNameDictionary.Add(eNavFCSubtype, strFCSubtype);
                    }
                }
                #endregion
                // Initialize
                IsValid = Initialize();

            }
            catch (Exception ex)
            {
                // Any failure in building the keys is reported here, and Initialize does not run.
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }
        #endregion

        #region Form and Control Event handlers
        private void frmMultiNavaids_Load(object sender, EventArgs e)
        {
            try
            {
                // Each product is listed with its name and code; createButton_Click passes the
                // selected item's Text to the process as the product name.
                cmbProduct.Items.Clear();
                foreach (var product in m_ipProductDictionary)
                {
                    ObjectComboBoxItem itm = new ObjectComboBoxItem(product.Value, product.Key);
                    cmbProduct.Items.Add(itm);
                }
                // The first product is preselected, so createButton_Click finds a selected item.
                cmbProduct.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        private void frmMultiNavaids_FormClosed(object sender, FormClosedEventArgs e)
        {
        }
        #region Method to get Navaids FC SYmbol
        /// <summary>
        /// Method to get Navaids FC SYmbol
        /// </summary>
        /// <param name="eNavFCSubtype"></param>
        /// <param name="iOnRoute"></param>
        /// <param name="blnCollocated"></param>
        /// <returns></returns>
        private aeroNavaidsSymbology GetNavaidSymbology(aeroNavaidsSubtype eNavFCSubtype, int iOnRoute, bool blnCollocated, bool blnIsMileageBreakdown = false, bool bCompulsory = false, string sFreqClass = "")
        {
            // This value is returned unchanged if building the index throws.
            aeroNavaidsSymbology enumNavFCSymbol = aeroNavaidsSymbology.VORTAC_OffRoute;

            try
            {
                // Two-digit suffix: '00' not collocated, '10' collocated, '11' collocated and
                // compulsory.
                string sPrefix = blnCollocated ? "1" + (bCompulsory ? "1" : "0") : "00";
                string sFCSubtype = ((int)eNavFCSubtype).ToString();

                // The subtype number and suffix are joined as text, not added. For example,
                // subtype 4, collocated and compulsory, gives '411', which is 411; a mileage
                // breakdown then adds 2, giving 413.
                int iIndex = Convert.ToInt32(sFCSubtype + sPrefix);

                // Mileage Breakdown
                if (blnIsMileageBreakdown)
                    iIndex += 2;

                // An enum cast does no range check, so an index with no named member still becomes
                // that number as an enum value.
                enumNavFCSymbol = (aeroNavaidsSymbology)iIndex;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return enumNavFCSymbol;
        }

        private string GetNavaidSymbology(aeroNavaidsSubtype eNavFCSubtype, int iOnRoute, bool blnCollocated, string strProduct, bool blnIsMileageBreakdown = false, bool bCompulsory = false, string sFreqClass = "")
        {
            // Stays empty when the subtype has no entry in the name map.
            string strRuleName = "";
            try
            {
                if (m_strEnumToNavaidsSubTypeNameDictionary.ContainsKey(eNavFCSubtype))
                {
                    strRuleName = m_strEnumToNavaidsSubTypeNameDictionary[eNavFCSubtype];

                    if (blnCollocated)
                    {
                        // A mileage breakdown takes precedence over the compulsory flag.
                        string strCompVal = blnIsMileageBreakdown ? "MB" : (bCompulsory ? "CRP" : "NCRP");
                        // AP names carry no compulsory part, which matches the AP1B keys built in
                        // the constructor.
                        strRuleName = strProduct.ToUpper() != "AP" ? string.Format("{0}, {1}, {2}", strRuleName, strCompVal, "ON") : string.Format("{0}, {1}", strRuleName, "ON");
                    }
                    else
                    {
                        // Off-route names have no compulsory part for any product.
                        strRuleName = string.Format("{0}, {1}", strRuleName, "OF");
                    }
                    // The product code is appended with no separator. For example, VOR collocated
                    // and compulsory gives 'VOR, CRP, ONE' for E and 'VOR, ONAP' for AP.
                    strRuleName += strProduct;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return strRuleName;
        }
        #endregion
        #region Button OK and Cancel Event Handlers
        protected override void createButton_Click(object sender, EventArgs e)
        {
            // Declared outside the try so the finally block can release the cancel tracker.
            ITrackCancel ipTrackCancel = null;

            try
            {
                // Create and initialize the process
                apNavaidSymbology apNavaidsSymbologyProcess = new apNavaidSymbology();

                // Get the process parameters
                IPCatInstanceList ipPCatInstanceList = aeronauticalTreeViewUserControl.InstanceListToProcess();

                // Grab the first for product and parent keyword 
                IPCatInstance ipPCatInstance = ipPCatInstanceList.Item(0);

                // Collects the statistic for the results dialog, which is shown even when no
                // statistic is added.
                IToolResultStatisticCollection ipToolResultStatisticCollection = new ToolResultStatisticCollectionClass();
                IToolResultStatistic ipToolResultStatistic = new ToolResultStatisticClass();
                // Results are grouped under the first instance's product catalog path.
                ipToolResultStatistic.GroupKeyword = ipPCatInstance.PCatID.Path;
                ipToolResultStatistic.LayerName = "NAVAIDS";

                // Set the cancel tracker
                ipTrackCancel = Utilities.GetCancelTracker(Handle.ToInt32(), Properties.Resources.NavaidSymbologyCaption);
                Cursor = Cursors.Default;
                if (ipPCatInstance != null)
                {
                    // Initialize the process
                    apNavaidsSymbologyProcess.Init(ipPCatInstanceList, Handle.ToInt32(), ipTrackCancel);
                    apNavaidsSymbologyProcess.ResultStatistic = ipToolResultStatistic;
                    // The product text comes from the combo that the Load handler fills.
                    apNavaidsSymbologyProcess.ProductName = (cmbProduct.SelectedItem as ObjectComboBoxItem).Text;
                    // Validate and run the process
                    if (apNavaidsSymbologyProcess.Validate() == aeroProcessValidateResult.aeroProcessValidateResult_OK)
                    {
                        // Execute runs only after Validate returns OK; both failure paths show the
                        // same error message.
                        if (apNavaidsSymbologyProcess.Execute() == aeroProcessExecuteResult.aeroProcessExecuteResult_Ok)
                        {
                            // Success message
                            MessageBox.Show(Properties.Resources.ProcessingComplete.ToString(), Properties.Resources.NavaidSymbologyCaption.ToString(),
                                 MessageBoxButtons.OK, MessageBoxIcon.Information);
                            Cursor = Cursors.Default;
                        }
                        else
                        {
                            Cursor = Cursors.Default;
                            MessageBox.Show(Properties.Resources.ErrorRunningMessage.ToString() + " " + Properties.Resources.NavaidSymbologyCaption.ToString(),
                                Properties.Resources.NavaidSymbologyCaption.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        Cursor = Cursors.Default;
                        MessageBox.Show(Properties.Resources.ErrorRunningMessage.ToString() + " " + Properties.Resources.NavaidSymbologyCaption.ToString(),
                            Properties.Resources.NavaidSymbologyCaption.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // The statistic is added whatever the outcome, so failed runs also appear in
                    // the results dialog.
                    ipToolResultStatisticCollection.Add(apNavaidsSymbologyProcess.ResultStatistic);
                }

                // Show Results
                using (Aeronautical.Desktop.Foundation.Forms.ToolResultStatisticsDialog dialog = new Aeronautical.Desktop.Foundation.Forms.ToolResultStatisticsDialog())
                {
                    dialog.Text = this.Text;
                    dialog.Icon = this.Icon;
                    dialog.ShowIcon = true;

                    dialog.GroupKeywordCaption = Aeronautical.Desktop.AeronauticalDesktopConstants.ToolResultStatisticInstance;

                    dialog.Initialize(ipToolResultStatisticCollection);
                    dialog.ShowDialog();
                } // using
            }
            catch (Exception ex)
            {
                // Restores the cursor before the error is reported.
                Cursor = Cursors.Default;
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            finally
            {
                if (ipTrackCancel != null)
                {
                    // Releasing the COM tracker in finally frees it on success, failure and
                    // exception alike.
                    Marshal.FinalReleaseComObject(ipTrackCancel);
                    ipTrackCancel = null;
                }
            }
        }
        protected override void closeButton_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }
        /// <summary>
        /// A treeview after check method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void aeronauticalTreeViewUserControl1_AfterLayerCheckChanged(object sender, Infragistics.Win.UltraWinTree.NodeEventArgs e)
        {
            // OK is enabled only while at least one instance is checked in the tree.
            OKButton.Enabled = aeronauticalTreeViewUserControl.InstanceListToProcess().Count > 0;
        }
        /// <summary>
        /// Initialize the user control
        /// </summary>
        public bool Initialize()
        {
            // Get the data
            bool bChecked = false;

            try
            {
                IRepresentationClass ipRepresentationClass = null;
                // Opens NAVAIDS from the production database workspace; its rules are checked
                // before the tree is filled.
                IFeatureClass ipFeatureClass = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "NAVAIDS");
                // Get representation class
                ipRepresentationClass = GetRepresentationClass(ipFeatureClass);

                // Without a representation class the form cannot symbolize, so it warns and
                // returns false.
                if (ipRepresentationClass != null)
                {
                    // Fetch the rule ID field index
                    m_iSymbologyFieldIndex = ipRepresentationClass.RuleIDFieldIndex;
                    // Fetch Rules for Representation in Feature Class
                    ICodedValueDomain ipCodedValueDomain = ipFeatureClass.Fields.get_Field(ipRepresentationClass.RuleIDFieldIndex).Domain as ICodedValueDomain;
                    // Grab Index of Enums to Value in RepresentationProperties of FC
                    if (ipCodedValueDomain != null)
                    {
                        // Domain names are upper-cased to match the keys. Names not in the
                        // dictionary are ignored, and each matching key takes the domain code.
                        for (int i = 0; i < ipCodedValueDomain.CodeCount; i++)
                        {
                            string sRuleName = ipCodedValueDomain.get_Name(i);
                            if (m_ipRuleNames2.ContainsKey(sRuleName.ToUpper()))
                                m_ipRuleNames2[sRuleName.ToUpper()] = (int)ipCodedValueDomain.get_Value(i);

                        }
                    }
                    string strRuleNames = "";
                    // Keys still at -1 after the match; they are already upper case.
                    List<string> ipMissingRuleNames = m_ipRuleNames2.Where(kv => kv.Value < 0).Select(kv => kv.Key.ToUpper()).ToList();
                    if (ipMissingRuleNames.Count > 0)
                    {
                        IRepresentationRules ipRepresentationRules = ipRepresentationClass.RepresentationRules;
                        // Missing rules are sought in Enroute.style. The file is added to the
                        // style gallery storage only if no file of that name is loaded, and the
                        // storage is then searched again to confirm the file is present.
                        ESRI.ArcGIS.Display.IStyleGallery ipStyleGallery = new StyleGallery();
                        ESRI.ArcGIS.Display.IStyleGalleryStorage ipStyleGalleryStorage = ipStyleGallery as IStyleGalleryStorage;

                        //Check if Navaids style is added into StyleGalleryStorage
                        bool isNavaidsStyleLoaded = false;

                        for (int i = 0; i < ipStyleGalleryStorage.FileCount; i++)
                        {
                            String styleFile = ipStyleGalleryStorage.get_File(i);
                            if (styleFile != null && System.IO.Path.GetFileName(styleFile).Equals("Enroute.style", StringComparison.InvariantCultureIgnoreCase))
                            {
                                isNavaidsStyleLoaded = true;
                                break;
                            }
                        }
                        // The default style folder plus the file name; this path is used both to
                        // add the file and as the item source below.
                        string navaidsStyleLoc = ipStyleGalleryStorage.DefaultStylePath + "Enroute.style";
                        //Load Navaids style into StyleGalleryStorage
                        if (!isNavaidsStyleLoaded)
                        {
                            ipStyleGalleryStorage.AddFile(navaidsStyleLoc);
                            for (int i = 0; i < ipStyleGalleryStorage.FileCount; i++)
                            {
                                String styleFile = ipStyleGalleryStorage.get_File(i);
                                if (styleFile != null && System.IO.Path.GetFileName(styleFile).Equals("Enroute.style", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    isNavaidsStyleLoaded = true;
                                    break;
                                }
                            }
                        }//end if (!isNavaidsStyleLoaded)
                        // If the style could not be loaded, no rules are added, and the re-read
                        // below reports every missing rule.
                        if (isNavaidsStyleLoaded)
                        {
                            ipStyleGalleryStorage.TargetFile = navaidsStyleLoc;
                            // Copies only representation rule items in the Navaids category whose
                            // upper-cased name is missing. Each new rule is given the style item's
                            // name, so it later matches its key.
                            IEnumStyleGalleryItem ipEnumStyleGalleryItem = ipStyleGallery.get_Items("Representation Rules", navaidsStyleLoc, "");
                            IStyleGalleryItem ipStyleGalleryItem = ipEnumStyleGalleryItem.Next();
                            while (ipStyleGalleryItem != null)
                            {
                                if ((ipStyleGalleryItem.Item is IRepresentationRuleItem) && ipStyleGalleryItem.Category == "Navaids")
                                {
                                    if (ipMissingRuleNames.Contains(ipStyleGalleryItem.Name.ToUpper()))
                                    {
                                        IRepresentationRuleItem ipRepresentationRuleItem = ipStyleGalleryItem.Item as IRepresentationRuleItem;
                                        int iNewIndex = ipRepresentationRules.Add(ipRepresentationRuleItem.RepresentationRule);
                                        ipRepresentationRules.set_Name(iNewIndex, ipStyleGalleryItem.Name);
                                    }
                                }
                                ipStyleGalleryItem = ipEnumStyleGalleryItem.Next();
                            }
                            // An exception from this assignment is swallowed; the domain re-read
                            // below then shows which rules are still missing.
                            try
                            {
                                ipRepresentationClass.RepresentationRules = ipRepresentationRules;
                            }
                            catch (Exception)
                            {
                            }
                        }//end if (isNavaidsStyleLoaded)
                        // Re-reading the rule ID field's domain picks up codes for the rules added
                        // above.
                        ipCodedValueDomain = ipFeatureClass.Fields.get_Field(ipRepresentationClass.RuleIDFieldIndex).Domain as ICodedValueDomain;
                        // Grab Index of Enums to Value in RepresentationProperties of FC
                        if (ipCodedValueDomain != null)
                        {
                            for (int i = 0; i < ipCodedValueDomain.CodeCount; i++)
                            {
                                string sRuleName = ipCodedValueDomain.get_Name(i);
                                if (m_ipRuleNames2.ContainsKey(sRuleName.ToUpper()))
                                    m_ipRuleNames2[sRuleName.ToUpper()] = (int)ipCodedValueDomain.get_Value(i);

                            }
                        }
                        if (m_ipRuleNames2.Where(kv => kv.Value < 0).Count() > 0)
                        {
                            // Show Status on Rules
                            var strRules = m_ipRuleNames2.Where(kv => kv.Value < 0).Select(kv => kv.Key);
                            // Every key still below zero is listed, one per line.
                            strRuleNames = String.Join(Environment.NewLine, strRules.ToArray());
                        }// end if (m_ipRuleNames.Count() > 0)                                                
                        if (!String.IsNullOrEmpty(strRuleNames))
                        {
                            MessageBox.Show("following Rule(s) are missing in Representation " + Environment.NewLine + strRuleNames, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // Returning false here skips the tree initialization, so the
                            // constructor sets IsValid to false.
                            return false;
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Navaids Feature class is not using representations to symbolize the Features", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                // Multicheck disabled
                aeronauticalTreeViewUserControl.AllowMultipleCheck = false;
                // The result of the tree initialization becomes the return value, which the
                // constructor stores in IsValid.
                bChecked = aeronauticalTreeViewUserControl.Initialize(AeroReferenceUtilities.ProductLibrary);

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(SuaRendererBtn).Namespace, ex);
            }
            return bChecked;
        }

        /// <summary>
        /// Returns the first representation class of the feature class. It returns null when the
        /// workspace has no representation extension, when the class has no representations, or
        /// when an error occurs.
        /// </summary>
        private IRepresentationClass GetRepresentationClass(IFeatureClass ipFeatureClass)
        {
            IRepresentationClass lReprClass = null;
            try
            {
                IWorkspaceExtensionManager ipWorkspaceExtensionManager = ((IDataset)ipFeatureClass).Workspace as IWorkspaceExtensionManager;
                ESRI.ArcGIS.esriSystem.IUID IID = new ESRI.ArcGIS.esriSystem.UIDClass();
                IID.Value = "{FD05270A-8E0B-4823-9DEE-F149347C32B6}";
                IRepresentationWorkspaceExtension ipRepresentationWorkspaceExtension = ipWorkspaceExtensionManager.FindExtension(IID as ESRI.ArcGIS.esriSystem.UID) as IRepresentationWorkspaceExtension;
                if (ipRepresentationWorkspaceExtension == null)
                {
                    return lReprClass;
                }
                var ipFCHasRR = ipRepresentationWorkspaceExtension.get_FeatureClassHasRepresentations(ipFeatureClass);

                ////if the feature class doesn't have at least one representation defined, get out
                if (!ipFCHasRR)
                    return lReprClass;

                ////get the list of representation names
                IEnumDatasetName ipEnumDatasetName = (IEnumDatasetName)ipRepresentationWorkspaceExtension.get_FeatureClassRepresentationNames(ipFeatureClass);

                ipEnumDatasetName.Reset();
                // Only the first representation name is opened; any others are ignored.
                lReprClass = ((IName)ipEnumDatasetName.Next()).Open() as IRepresentationClass;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(SuaRendererBtn).Namespace, ex);
            }
            return lReprClass;
        }
        #endregion
        #endregion
    }
}
