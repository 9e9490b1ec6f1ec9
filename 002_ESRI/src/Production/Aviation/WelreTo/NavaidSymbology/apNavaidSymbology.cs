/*
 * Assigns a representation rule to each navaid feature for every selected PCat instance, choosing
 * the rule from the navaid's subtype, the instance's product and whether the navaid counts as on
 * route. Init records the products and builds the full table of expected rule names, each mapped
 * to -1. Validate finds the navaids' representation, fills in each rule's coded-value ID, imports
 * missing rules from the default style, and fails if any name stays at -1. Execute then loads
 * waypoints, navaids and facility-forming radials into memory and, inside one edit session, writes
 * the matching rule ID and a timestamp wherever a navaid's ID differs. Validate must run before
 * Execute, because it sets the rule-ID field index that both loading and writing use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aviation.WelreTo.Properties;

namespace ESRI.Production.Aviation.WelreTo.NavaidSymbology
{
    /// <summary>
    /// Its state persists across Init, Validate and Execute, so those must be called on the same
    /// instance and in that order.
    /// </summary>
    [Guid("40385767-B05A-424D-8D75-87A5F139B86F")]
    [ComVisibleAttribute(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("apNavaidSymbology_NET.apNavaidSymbology")]
    public class apNavaidSymbology : IAeroProcess
    {
        #region Member variables

        // primary members    
        private ITrackCancel m_pTrackCancel;
        private IProductionDatabase m_pProductionDatabase;
        /// <summary>
        /// Null until Init stores the caller's list; Execute reads its Count before anything else.
        /// </summary>
        private IPCatInstanceList m_ipPCatInstanceList = null;
        /// <summary>
        /// Taken from the cancel tracker's progressor in Init; PrepareFCList reports loading
        /// progress on it and Execute hides it when the run ends.
        /// </summary>
        private IStepProgressor m_pStepProg;
        /// <summary>
        /// Optional; Execute copies the final counts into it only when it is non-null.
        /// </summary>
        private IToolResultStatistic m_ipToolResultStatistic;

        // local members        
        private System.Collections.Generic.List<WayPointFC> m_listWaypoint = new List<WayPointFC>();
        /// <summary>
        /// Every navaid from the NAVAIDS class, reloaded by PrepareFCList on each Execute and then
        /// filtered per PCat instance by map ID.
        /// </summary>
        private System.Collections.Generic.List<NavaidFC> m_listNavaid = new List<NavaidFC>();
        /// <summary>
        /// Every facility-forming radial, filtered per instance by map ID and used to decide
        /// whether a navaid without a collocated waypoint is the on-route first fix.
        /// </summary>
        private System.Collections.Generic.List<FFRFC> m_listFFR = new List<FFRFC>();
        /// <summary>
        /// Upper-case product class names whose instances get processed; Init fills it from the
        /// selected instances and the ProductName setter replaces it with one value.
        /// </summary>
        private System.Collections.Generic.List<string> m_listProduct = new List<string>();

        /// <summary>
        /// Rule-ID field of the navaid representation; stays -1 until Validate finds a
        /// representation, and is passed to every NavaidFC and used as the field written in
        /// Execute.
        /// </summary>
        private int m_iSymbologyFieldIndex = -1;
        private System.Collections.Generic.Dictionary<aeroNavaidsSymbology, string> m_strEnumToRuleNameDictionary = new Dictionary<aeroNavaidsSymbology, string>();
        private System.Collections.Generic.Dictionary<aeroNavaidsSubtype, string> m_strEnumToNavaidsSubTypeNameDictionary = new Dictionary<aeroNavaidsSubtype, string>();
        private System.Collections.Generic.Dictionary<string, int> m_ipRuleNames = new System.Collections.Generic.Dictionary<string, int>();
        /// <summary>
        /// Expected rule name to its coded-value ID in the rule-ID domain; -1 means the rule has
        /// not been found in the domain, and Execute never writes a -1.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, int> m_ipRuleNames2 = new System.Collections.Generic.Dictionary<string, int>();
        /// <summary>
        /// Position and role parts of a rule name, combined as "&lt;subtype&gt;,
        /// &lt;part&gt;&lt;suffix&gt;"; for a subtype named TACAN and suffix E this gives "TACAN,
        /// OFE", "TACAN, CRP, ONE", "TACAN, NCRP, ONE" and "TACAN, MB, ONE".
        /// </summary>
        private System.Collections.Generic.List<string> m_ipTypeList = new List<string> { "OF", "CRP, ON", "NCRP, ON", "MB, ON" };
        /// <summary>
        /// Rule-name suffix to product class name; Init skips the AP1B entry when building the
        /// general names, because AP1B rules take the shorter forms in the next list.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> m_ipProductDictionary = new Dictionary<string, string>() { { "E", "ENROUTE" }, { "AAC", "AACDTD" }, { "AP", "AP1B" } };
        /// <summary>
        /// The two forms AP1B rules take: off route or on route, with no MB, CRP or NCRP part.
        /// </summary>
        private System.Collections.Generic.List<string> m_ipAP1BTypeList = new List<string> { "OFAP", "ONAP" };
        /// <summary>
        /// Subtype names, compared in upper case, that also get AP1B rules; every other subtype
        /// gets only the ENROUTE and AACDTD names.
        /// </summary>
        private System.Collections.Generic.List<string> m_ipAP1BFCSubTypeList = new List<string> { "TACAN", "UHF_NDB", "VOR", "VOR_DME", "VORTAC" };

        // status information 
        private string m_sProductName;
        /// <summary>
        /// Keys of the statistics property set; Execute sets each to 0 before its loop and
        /// overwrites them for each instance.
        /// </summary>
        private const string c_strFeaturesToProcess = "Features to Process";
        private const string c_strFeaturesUpToDate = "Features Up-to-date";
        private const string c_strFeaturesUpdated = "Features Updated";



        #endregion

        #region Component Category Registration

        /// <summary>
        /// Runs on COM registration and adds the class to the aeronautical process component
        /// category; Unreg removes it again on unregistration.
        /// </summary>
        [ComRegisterFunctionAttribute]
        private static void Reg(string regKey)
        {
            ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes
                .IAeroProcessComponenetCategory.Register(regKey);
        }

        [ComUnregisterFunctionAttribute]
        private static void Unreg(string regKey)
        {
            ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes
                .IAeroProcessComponenetCategory.UnRegister(regKey);
        }
        #endregion

        #region IAeroProcess implementation
        /// <summary>
        /// Localized description from resources; any exception goes to the shared handler and null
        /// is returned instead.
        /// </summary>
        public string Description
        {
            get
            {
                try
                {
                    // retrieve Navaid 
                    // symbology description 
                    return Resources.NavaidSymbologyDescription;
                }
                catch (Exception e)
                {
                    ExceptionHandler.HandleException(this.GetType().Namespace, e);
                }
                return null;

            }
        }

        /// <summary>
        /// Same pattern as Description, returning the caption resource or null after an exception.
        /// </summary>
        public string Name
        {
            get
            {
                try
                {
                    // retrieve Navaid 
                    // symbology Run Name 
                    return Resources.NavaidSymbologyCaption;
                }
                catch (Exception e)
                {
                    ExceptionHandler.HandleException(this.GetType().Namespace, e);
                }
                return null;
            }
        }

        /// <summary>
        /// Returns success at once for an empty instance list, before any edit session opens;
        /// otherwise returns success, canceled or errors, and edits are saved only on success.
        /// </summary>
        public aeroProcessExecuteResult Execute()
        {
            if (m_ipPCatInstanceList.Count == 0)
            {
                return aeroProcessExecuteResult.aeroProcessExecuteResultSuccess;
            }

            //Start the Edit Session and operation
            EditSessionHelper edithelper = null;
            try
            {
                IPCatInstance ipPCatInstance = null;

                bool bCancel = false;
                int iPCatInstance = 0;

                // The classes are opened by fixed names from the production workspace; their
                // Fields are read right after, so a missing class ends in the error path.
                IFeatureClass fcNavaid = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "NAVAIDS");
                IFeatureClass fcWaypoint = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "Waypoints");
                IFeatureClass fcFFR = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "FacilityFormingRadials");

                // Name-to-index lookups handed to the feature wrappers; the navaid LastUpdate
                // index is also used when a changed navaid is written.
                Dictionary<string, int> fieldIndexDictionaryNavaid = WorkspaceUtilities.GetFieldIndices(fcNavaid.Fields, new string[] {"client_key","fc_subtype"
                                            ,"nav_ident","usage_code","MAPID","freq","channel","wpt_nav_flg","voice","special_exclusion","LastUpdate"},true);

                Dictionary<string, int> fieldIndexDictionaryWaypoint = WorkspaceUtilities.GetFieldIndices(fcWaypoint.Fields, new string[] {"client_key","wpt_ident",
                                                                 "freq_class" ,"MAPID","secondary_nav_key","secondary_nav_ident","fc_subtype","NavFlagKey","secondary_nav_bearing"
                                                                 ,"secondary_nav_distance","LastUpdate" , "MasterOID","usage_code"}, true);

                Dictionary<string, int> fieldIndexDictionaryFFR = WorkspaceUtilities.GetFieldIndices(fcFFR.Fields, new string[] {"wptOID","facilitylocator",
                                                                 "freq","distance","bearing","MAPID","channel","nav_ident"
                                                                 ,"freq_class","special_exclusion","voice" , "LastUpdate"
                                                                 ,"ShowIt","fc_subtype","dme_abbrit"}, true);

                // All three classes are loaded into the member lists before editing starts, so the
                // loop below works from memory and touches the database only to write changed
                // navaids.
                PrepareFCList(fcNavaid, fcWaypoint, fcFFR, fieldIndexDictionaryWaypoint, fieldIndexDictionaryNavaid, fieldIndexDictionaryFFR);

                // A single edit session covers every instance; StopEditing(true) saves it only
                // when the run ends without a cancel.
                edithelper = new EditSessionHelper(fcNavaid);
                edithelper.StartEditing(false);
                // Counters are written as they stand after each instance rather than summed, so
                // the statistic ends up holding the last processed instance's numbers.
                IPropertySet plProperty = new PropertySetClass();
                plProperty.SetProperty(c_strFeaturesToProcess, 0);
                plProperty.SetProperty(c_strFeaturesUpdated, 0);
                plProperty.SetProperty(c_strFeaturesUpToDate, 0);

                // loop through each selected PCat instance
                while (iPCatInstance < m_ipPCatInstanceList.Count && (!(bCancel)))
                {
                    ipPCatInstance = m_ipPCatInstanceList.Item(iPCatInstance);
                    // Radials whose MapID equals the instance's PCatID path, so only radials on
                    // this instance's map take part.
                    List<FFRFC> listFFR = m_listFFR.Where(o => o.MapID == ipPCatInstance.PCatID.Path).ToList<FFRFC>();

                    HashSet<string> navaidList = new HashSet<string>(m_listWaypoint.Select(s => s.NavFlagKey));

                    // Collocated waypoints (the nav_coflag = 1 set loaded earlier) on this
                    // instance's map.
                    List<WayPointFC> listWpt = m_listWaypoint.Where(s => navaidList.Contains(s.NavFlagKey) && s.MapID == ipPCatInstance.PCatID.Path).ToList();

                    // Checked before the work, so a cancel requested during loading skips this
                    // instance entirely.
                    if (m_pTrackCancel.Continue())
                    {
                        List<NavaidFC> listNavaid = m_listNavaid.Where(o => o.MapID == ipPCatInstance.PCatID.Path).ToList<NavaidFC>();
                        plProperty.SetProperty(c_strFeaturesToProcess, listNavaid.Count);
                        // Every navaid starts as up-to-date and moves to updated when its ID
                        // changes: 12 navaids with 5 changed give 5 updated and 7 up-to-date.
                        int featuresUpToDate = listNavaid.Count;
                        int featuresUpdated = 0;

                        string ruleName = "";

                        // Instances whose product is not in m_listProduct write nothing and report
                        // all their navaids as up-to-date.
                        if (((System.Collections.Generic.IList<string>)m_listProduct).Contains(ipPCatInstance.PCatID.ClassName.ToUpper()))
                        {
                            foreach (NavaidFC oNavaidFC in listNavaid)
                            {
                                // A waypoint whose NavFlagKey equals the navaid's client key makes
                                // the navaid collocated, so it always gets an ON rule: MB when the
                                // waypoint's IsMileageBreakdown is set, else CRP when its
                                // Collocated flag is set, else NCRP.
                                WayPointFC oWayPointFC = listWpt.FirstOrDefault(o => o.NavFlagKey == oNavaidFC.ClientKey);

                                if (oWayPointFC != null)
                                {
                                    ruleName = GetNavaidSymbology(oNavaidFC.FCSubtype, oNavaidFC.OnRoute, true, ipPCatInstance.PCatID.ClassName.ToUpper(), oWayPointFC.IsMileageBreakdown, oWayPointFC.Collocated, oWayPointFC.FreqClass);
                                }
                                else
                                {
                                    // Without such a waypoint the navaid is ON only when it is
                                    // judged the on-route first fix; otherwise it gets the OF
                                    // rule.
                                    bool bOnRoutefirstFix = false;

                                    //Onroute first fix
                                    if (listFFR.Where<FFRFC>(o => o.NavIdent.ToLower() == oNavaidFC.NavIdent.ToLower()).Count() > 0)
                                    {
                                        // A radial names this ident. If it is the only navaid with
                                        // that ident on the map, it is the first fix; if there are
                                        // several, distances to the radials decide.
                                        if (listNavaid.Where<NavaidFC>(o => o.NavIdent.ToUpper() == oNavaidFC.NavIdent.ToUpper()).Count() > 1)
                                        {
                                            IPoint navaid = oNavaidFC.Geometry as IPoint;
                                            double distanceNav = 0.0;
                                            // Overwritten by the first distance query with this
                                            // navaid's perpendicular distance from the radial; the
                                            // along-line distance goes into distanceNav.
                                            double minimumdist = 999.0;
                                            IPoint finalPoint = new PointClass();
                                            bool bRightSide = false;

                                            foreach (FFRFC oFFRFC in listFFR.Where<FFRFC>(o => o.NavIdent.ToLower() == oNavaidFC.NavIdent.ToLower()))
                                            {
                                                ICurve ffrLine = oFFRFC.Geometry as ICurve;
                                                // esriNoExtension measures to the radial as drawn,
                                                // not to its extended line, and returns the distance
                                                // from the curve through minimumdist.
                                                ffrLine.QueryPointAndDistance(esriSegmentExtension.esriNoExtension, navaid, false, finalPoint, ref distanceNav, ref minimumdist, ref bRightSide);

                                                // The other navaids with the same ident, compared
                                                // case-insensitively, but with a different client
                                                // key.
                                                foreach (NavaidFC oNavaidFC2nd in listNavaid.Where<NavaidFC>(o => o.NavIdent.ToLower() == oNavaidFC.NavIdent.ToLower() && o.ClientKey.ToLower() != oNavaidFC.ClientKey.ToLower()))
                                                {
                                                    IPoint navaid2nd = oNavaidFC2nd.Geometry as IPoint;
                                                    double distance2Nav = 999.0;
                                                    ffrLine.QueryPointAndDistance(esriSegmentExtension.esriNoExtension, navaid2nd, false, finalPoint, ref distanceNav, ref distance2Nav, ref bRightSide);
                                                    // Strictly nearer wins: this navaid at 0.4 from the
                                                    // radial against a same-ident navaid at 1.5 sets
                                                    // first fix; at 1.5 against 0.4, or on a tie, the
                                                    // next navaid or radial is tried. One such win is
                                                    // enough.
                                                    if (minimumdist < distance2Nav)
                                                    {
                                                        bOnRoutefirstFix = true;
                                                        break;
                                                    }
                                                }
                                                // Once first fix is set, no further radials are
                                                // examined.
                                                if (bOnRoutefirstFix)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            bOnRoutefirstFix = true;
                                        }
                                    }
                                    // The first-fix result is passed as the collocated flag, and
                                    // mileage breakdown and compulsory default to false, so the
                                    // name is "<subtype>, NCRP, ON<suffix>" when true and
                                    // "<subtype>, OF<suffix>" when false; for AP1B it is
                                    // "<subtype>, ONAP" or "<subtype>, OFAP".
                                    ruleName = GetNavaidSymbology(oNavaidFC.FCSubtype, oNavaidFC.OnRoute, bOnRoutefirstFix, ipPCatInstance.PCatID.ClassName.ToUpper());
                                }
                                // The lookup is case-sensitive, so only a built name that exactly
                                // matches a key Init created is applied; an empty name is skipped.
                                if (!string.IsNullOrEmpty(ruleName) && m_ipRuleNames2.ContainsKey(ruleName))
                                {
                                    int iId = m_ipRuleNames2[ruleName];
                                    // Writing only when the ID differs keeps unchanged features
                                    // out of the edit session; -1 means Validate never found the
                                    // rule in the domain.
                                    if (oNavaidFC.SymbologyRuleID != iId && iId != -1)
                                    {
                                        featuresUpdated++;
                                        featuresUpToDate--;

                                        // get a feature and set the new id                                             
                                        IFeature pNavaidFeature = fcNavaid.GetFeature(oNavaidFC.ObjectID);

                                        // The rule ID goes into the representation's rule-ID field
                                        // and LastUpdate gets the local time, then Store commits
                                        // the row to the open edit session.
                                        WorkspaceUtilities.SetValue(pNavaidFeature, m_iSymbologyFieldIndex, iId, false);
                                        WorkspaceUtilities.SetValue(pNavaidFeature, fieldIndexDictionaryNavaid["LastUpdate"], DateTime.Now, false);
                                        pNavaidFeature.Store();
                                    }
                                }
                            }
                        }

                        plProperty.SetProperty(c_strFeaturesUpdated, featuresUpdated);
                        plProperty.SetProperty(c_strFeaturesUpToDate, featuresUpToDate);

                    }
                    iPCatInstance++;
                    // Cancel is checked again after each instance, so an instance already started
                    // always finishes before the loop stops.
                    if (!(m_pTrackCancel.Continue()))
                    {
                        bCancel = true;
                    }
                }
                m_pStepProg.Hide();
                //Reset the cancel tracker
                m_pTrackCancel.Reset();
                if (m_ipToolResultStatistic != null)
                {
                    // A clone is handed over so the statistic keeps its own copy of the final
                    // counts.
                    m_ipToolResultStatistic.PropertySet = ((IClone)plProperty).Clone() as IPropertySet;
                }
                if (!bCancel)
                {
                    edithelper.StopEditing(true);
                    return aeroProcessExecuteResult.aeroProcessExecuteResultSuccess;
                }
                else
                {
                    // A cancel discards every edit made in this run, including those for instances
                    // that finished before the cancel.
                    edithelper.StopEditing(false);
                    MessageBox.Show(Resources.ProcessCancle);
                    return aeroProcessExecuteResult.aeroProcessExecuteResultCanceled;
                }
            }
            catch (Exception e)
            {
                // An exception likewise discards all of this run's edits before the handler
                // reports it.
                if (edithelper != null)
                    edithelper.StopEditing(false);
                ExceptionHandler.HandleException(this.GetType().Namespace, e);

                return aeroProcessExecuteResult.aeroProcessExecuteResultErrors;
            }
            finally
            {
                //clean-up
                m_pStepProg.Hide();
            }
        }

        /// <summary>
        /// Builds the product filter and the expected rule-name table; exceptions go to the handler
        /// and are not rethrown, which can leave both partly filled.
        /// </summary>
        public void Init(IPCatInstanceList ipPCatInstanceList,int lHWD, ITrackCancel pTrackCancel)
        {
            try
            {
                m_ipPCatInstanceList = ipPCatInstanceList;
                List<string> plstProducts = new List<string>();

                // Collects the distinct upper-case class names of the selected instances.
                for (int i = 0; i < m_ipPCatInstanceList.Count; i++)
                {
                    string classname = m_ipPCatInstanceList.Item(i).PCatID.ClassName.ToUpper();
                    if (!plstProducts.Contains(classname))
                    {
                        plstProducts.Add(classname);
                    }
                }
                // Only the three known products are kept, in a fixed order; any other class name
                // never reaches m_listProduct, so Execute skips those instances.
                if (plstProducts.Contains("ENROUTE"))
                {
                    m_listProduct.Add("ENROUTE");
                }

                if (plstProducts.Contains("AACDTD"))
                {
                    m_listProduct.Add("AACDTD");
                }
                if (plstProducts.Contains("AP1B"))
                {
                    m_listProduct.Add("AP1B");
                }

                m_pProductionDatabase = AeroReferenceUtilities.ProductionDatabase;
                m_pTrackCancel = pTrackCancel;
                // The progressor must implement IStepProgressor, because PrepareFCList sets ranges
                // and steps on it; a failed cast ends in the handler.
                m_pStepProg = (IStepProgressor)pTrackCancel.Progressor;

                // For a subtype named TACAN, the four parts times the two non-AP1B suffixes give
                // eight keys such as "TACAN, OFE" and "TACAN, CRP, ONAAC"; being in the AP1B list,
                // it also gets "TACAN, OFAP" and "TACAN, ONAP", ten keys in all, each starting at
                // -1.
                string[] strNavaidsSubtypes = Enum.GetNames(typeof(aeroNavaidsSubtype));
                foreach (string strName in strNavaidsSubtypes)
                {
                    // The NULL member gets no rules and no name entry, so a navaid with that
                    // subtype yields an empty rule name and is never written.
                    if (strName.ToUpper() != "NULL")
                    {
                        List<string> rulenameWOProduct = new List<string>();
                        foreach (string item in m_ipTypeList)
                        {
                            rulenameWOProduct.Add(string.Format("{0}, {1}", strName, item));
                        }
                        foreach (string rNameWOProduct in rulenameWOProduct)
                        {
                            foreach (KeyValuePair<string, string> kv in m_ipProductDictionary)
                            {
                                if (kv.Value.ToUpper() != "AP1B")
                                {
                                    // Add throws on a repeated key, so calling Init twice on the
                                    // same instance ends in the exception handler.
                                    m_ipRuleNames2.Add(string.Format("{0}{1}", rNameWOProduct, kv.Key).ToUpper(), -1);
                                }
                            }
                        }
                        if (m_ipAP1BFCSubTypeList.Contains(strName.ToUpper()))
                        {
                            foreach (string item in m_ipAP1BTypeList)
                            {
                                m_ipRuleNames2.Add(string.Format("{0}, {1}", strName, item.ToUpper()), -1);
                            }
                        }

                        // Maps each enum value to its name, which the string overload of
                        // GetNavaidSymbology uses as the first part of every rule name.
                        aeroNavaidsSubtype eNavaidsSymbol = (aeroNavaidsSubtype)Enum.Parse(typeof(aeroNavaidsSubtype), strName);
                        if (!(m_strEnumToNavaidsSubTypeNameDictionary.ContainsKey(eNavaidsSymbol)))
                        {
                            m_strEnumToNavaidsSubTypeNameDictionary.Add(eNavaidsSymbol, strName);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, e);
            }
        }

        /// <summary>
        /// Resolves every expected rule name to its ID in the representation's rule-ID domain,
        /// importing missing rules from the default style first; shows a warning and returns an
        /// error if the navaids have no representation or any rule stays unresolved.
        /// </summary>
        public aeroProcessValidateResult Validate()
        {
            try
            {
                IRepresentationClass pRepClass = null;
                IFeatureClass pIFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "NAVAIDS");

                pRepClass = GetRepresentationClass(pIFC);
                if (pRepClass != null)
                {
                    // Stored for PrepareFCList and Execute, which is why Validate must run before
                    // Execute.
                    m_iSymbologyFieldIndex = pRepClass.RuleIDFieldIndex;

                    // The domain's names are rule names and its codes are rule IDs; names are
                    // compared in upper case, and domain entries that are not expected are
                    // ignored.
                    ICodedValueDomain ipCodedValueDomain = pIFC.Fields.get_Field(pRepClass.RuleIDFieldIndex).Domain as ICodedValueDomain;
                    if (ipCodedValueDomain != null)
                    {
                        for (int i = 0; i < ipCodedValueDomain.CodeCount; i++)
                        {
                            string strName = ipCodedValueDomain.get_Name(i);
                            if (m_ipRuleNames2.ContainsKey(strName.ToUpper()))
                            {
                                m_ipRuleNames2[strName.ToUpper()] = (int)ipCodedValueDomain.get_Value(i);
                            }
                        }
                    }
                    string strRuleListMissing = "";
                    // Expected names still at -1, which are the only ones to be imported from the
                    // style.
                    List<string> _ipRuleNames2DictionaryKeys = m_ipRuleNames2.Where(kv => kv.Value < 0).Select(kv => kv.Key.ToUpper()).ToList();
                    if (_ipRuleNames2DictionaryKeys.Count() > 0)
                    {
                        IRepresentationRules pRepRules = pRepClass.RepresentationRules;
                        IRepresentationRule pRepRuleDefault = new RepresentationRuleClass();
                        IStyleGallery pStyleGallery = new ESRI.ArcGIS.Framework.StyleGalleryClass();
                        IStyleGalleryStorage pStyleGalleryStrage = pStyleGallery as IStyleGalleryStorage;
                        // The default style file is expected in the gallery's default style
                        // folder.
                        string styleFullPath = System.IO.Path.Combine(pStyleGalleryStrage.DefaultStylePath, Resources.DefaultStyle);

                        if (!System.IO.File.Exists(styleFullPath))
                        {
                            styleFullPath = pStyleGalleryStrage.DefaultStylePath + Resources.DefaultStyle;
                            pStyleGalleryStrage.AddFile(styleFullPath);
                            Console.WriteLine("Loading Default Style file: {0}", styleFullPath);
                        }

                        pStyleGalleryStrage.TargetFile = styleFullPath;
                        // Only Representation Rules items from that file are enumerated; the
                        // category test below narrows them further to Navaids.
                        IEnumStyleGalleryItem pEnumStyleGalleryItem = pStyleGallery.get_Items("Representation Rules", styleFullPath, "");
                        List<string> rejectedItems = new List<string>();
                        IStyleGalleryItem pStyleGalleryItem = pEnumStyleGalleryItem.Next();

                        while (pStyleGalleryItem != null)
                        {
                            if (pStyleGalleryItem.Item is IRepresentationRuleItem && pStyleGalleryItem.Category == "Navaids")
                            {
                                // Only rules still missing are added, so a rule already present in
                                // the representation is not added a second time.
                                if (_ipRuleNames2DictionaryKeys.Contains(pStyleGalleryItem.Name.ToUpper()))
                                {
                                    IRepresentationRuleItem pRepRuleItem = pStyleGalleryItem.Item as IRepresentationRuleItem;
                                    // Add returns the new rule's ID; naming the rule after the
                                    // style item makes its domain entry match the expected key
                                    // when the domain is read again.
                                    int iRuleID = pRepRules.Add(pRepRuleItem.RepresentationRule);
                                    pRepRules.set_Name(iRuleID, pStyleGalleryItem.Name);
                                }
                                else
                                {
                                    //removed rule names
                                    rejectedItems.Add(pStyleGalleryItem.Name);
                                }
                            }
                            pStyleGalleryItem = pEnumStyleGalleryItem.Next();
                        }
                        string rejectedItemsString = string.Join(":", rejectedItems.ToArray());

                        try
                        {
                            // Assigning the rules back stores the additions on the representation
                            // class; if this throws, the error is swallowed and the affected names
                            // simply stay at -1.
                            pRepClass.RepresentationRules = pRepRules;
                        }
                        catch (Exception)
                        {

                        }

                        // The domain is read again so that rules added from the style replace
                        // their -1 entries with real IDs.
                        ipCodedValueDomain = pIFC.Fields.get_Field(pRepClass.RuleIDFieldIndex).Domain as ICodedValueDomain;
                        if (ipCodedValueDomain != null)
                        {
                            for (int i = 0; i < ipCodedValueDomain.CodeCount; i++)
                            {
                                string strName = ipCodedValueDomain.get_Name(i);
                                if (m_ipRuleNames2.ContainsKey(strName.ToUpper()))
                                {
                                    m_ipRuleNames2[strName.ToUpper()] = (int)ipCodedValueDomain.get_Value(i);
                                }
                            }
                        }
                    }
                    // Any key still at -1 is listed, one per line, in the warning, and validation
                    // fails.
                    if (m_ipRuleNames2.Where(kv => kv.Value < 0).Count() > 0)
                    {
                        IEnumerable<string> output = m_ipRuleNames2.Where(kv => kv.Value < 0).Select(kv => kv.Key);
                        strRuleListMissing = string.Join(Environment.NewLine, output.ToArray());
                    }
                    if (!string.IsNullOrEmpty(strRuleListMissing))
                    {
                        strRuleListMissing.TrimEnd(",".ToCharArray());
                        System.Windows.Forms.MessageBox.Show(string.Format("following Rule(s) are missing in Representation {0}{1}", Environment.NewLine, strRuleListMissing), Resources.NavaidSymbologyCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return aeroProcessValidateResult.aeroProcessValidateError;
                    }
                }
                else
                {
                    // Reached when GetRepresentationClass returns null, either because the
                    // extension or the representation is missing, or because it raised an error.
                    System.Windows.Forms.MessageBox.Show("Navaids Feature class is not using representations to symbolize the Features", Resources.NavaidSymbologyCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return aeroProcessValidateResult.aeroProcessValidateError;
                }

                return aeroProcessValidateResult.aeroProcessValidateSuccess;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, e);
            }
            // Reached only after an exception, so every failure counts as a validation error.
            return aeroProcessValidateResult.aeroProcessValidateError;
        }

        /// <summary>
        /// Set by the caller to receive the run's counts; Execute writes to it only when it is
        /// non-null.
        /// </summary>
        public IToolResultStatistic ResultStatistic
        {
            get
            {
                return this.m_ipToolResultStatistic;
            }
            set
            {
                this.m_ipToolResultStatistic = value;
            }
        }

        /// <summary>
        /// Setting this overrides the products Init gathered with this single value; Execute
        /// matches upper-case class names with Contains, so the value must be given in upper case
        /// to match anything.
        /// </summary>
        public string ProductName
        {
            get
            {
                return this.m_sProductName;
            }
            set
            {
                this.m_sProductName = value;
                m_listProduct.Clear();
                m_listProduct.Add(m_sProductName);
            }
        }

        #endregion

        #region helper functions
        /// <summary>
        /// Gets the Navaid Symbology Layer .
        /// </summary>
        private aeroNavaidsSymbology GetNavaidSymbology(aeroNavaidsSubtype eNavFCSubtype, int iOnRoute, bool blnCollocated, bool blnIsMileageBreakdown = false, bool bCompulsory = false, string sFreqClass = "")
        {
            aeroNavaidsSymbology eSymbology = aeroNavaidsSymbology.VORTAC_OffRoute;

            try
            {
                //Offroute 00
                string sCol = (blnCollocated) ? "1" + (bCompulsory ? "1" : "0") : "00";
                string sSubtype = ((int)eNavFCSubtype).ToString();
                int iSymbology = Convert.ToInt32(sSubtype + sCol);

                if (blnIsMileageBreakdown)
                {
                    iSymbology = iSymbology + 2;
                }
                eSymbology = (aeroNavaidsSymbology)iSymbology;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, e);

            }
            return eSymbology;
        }

        /// <summary>
        /// Builds one navaid's rule name from the subtype name, the collocated, mileage-breakdown
        /// and compulsory flags and the product suffix; it returns empty when the subtype has no
        /// name entry or when an exception occurs.
        /// </summary>
        private string GetNavaidSymbology(aeroNavaidsSubtype eNavFCSubtype, int iOnRoute, bool blnCollocated, string strProduct, bool blnIsMileageBreakdown = false, bool bCompulsory = false, string sFreqClass = "")
        {
            string aSymboligyName = "";
            string aSuffixForProduct = "";
            try
            {
                // ENROUTE maps to E, AACDTD to AAC and AP1B to AP; any other product adds no
                // suffix, so the resulting name matches no key Init created.
                switch (strProduct.ToUpper())
                {
                    case "ENROUTE":
                        aSuffixForProduct = "E";
                        break;
                    case "AACDTD":
                        aSuffixForProduct = "AAC";
                        break;
                    case "AP1B":
                        aSuffixForProduct = "AP";
                        break;
                    default:
                        break;
                }

                if (m_strEnumToNavaidsSubTypeNameDictionary.ContainsKey(eNavFCSubtype))
                {
                    aSymboligyName = m_strEnumToNavaidsSubTypeNameDictionary[eNavFCSubtype];
                    if (blnCollocated)
                    {
                        string aTypeName = "";
                        // MB takes precedence over CRP, and CRP over NCRP: a navaid with both
                        // mileage breakdown and compulsory set gets MB.
                        if (blnIsMileageBreakdown)
                        {
                            aTypeName = "MB";
                        }
                        else if (bCompulsory)
                        {
                            aTypeName = "CRP";
                        }
                        else
                        {
                            aTypeName = "NCRP";
                        }

                        // For TACAN with ENROUTE, collocated and compulsory, this gives "TACAN,
                        // CRP, ON" and, after the suffix, "TACAN, CRP, ONE"; under AP1B the role
                        // part is dropped, giving "TACAN, ONAP".
                        aSymboligyName = (aSuffixForProduct != "AP") ? string.Format("{0}, {1}, {2}", aSymboligyName, aTypeName, "ON") : string.Format("{0}, {1}", aSymboligyName, "ON");
                    }
                    else
                    {
                        aSymboligyName = string.Format("{0}, {1}", aSymboligyName, "OF");
                    }
                    aSymboligyName = aSymboligyName + aSuffixForProduct;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, e);
            }
            return aSymboligyName;

        }

        /// <summary>
        /// Returns the first representation class of the feature class, or null when the workspace
        /// has no representation extension, the class has no representations, or an error occurs.
        /// </summary>
        private IRepresentationClass GetRepresentationClass(IFeatureClass ipFeatureClass)
        {
            IRepresentationClass pRepClass = null;
            try
            {
                IDataset pFCDS = ipFeatureClass as IDataset;
                IWorkspace pWorkspace = pFCDS.Workspace;
                IWorkspaceExtensionManager pManager = pWorkspace as IWorkspaceExtensionManager;
                IUID pUID = new UID();
                // The extension found under this ID is cast to the representation extension
                // interface; any other result is treated as no extension.
                pUID.Value = "{FD05270A-8E0B-4823-9DEE-F149347C32B6}";
                IRepresentationWorkspaceExtension pRepExt = pManager.FindExtension(pUID as UID)
                  as IRepresentationWorkspaceExtension;
                if (pRepExt == null)
                {
                    return pRepClass;
                }

                if (!(pRepExt.get_FeatureClassHasRepresentations(ipFeatureClass)))
                {
                    return pRepClass;
                }

                IEnumDatasetName pEnumDSName =
                  pRepExt.get_FeatureClassRepresentationNames(ipFeatureClass);
                pEnumDSName.Reset();

                // Only the first representation is opened; any further representations on the
                // class are not considered.
                pRepClass = ((pEnumDSName.Next() as IName).Open() as IRepresentationClass);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, e);
            }
            return pRepClass;
        }

        /// <summary>
        /// Prepared FC list.
        /// </summary>
        private void PrepareFCList(IFeatureClass pNavaidFC, IFeatureClass pWptFC, IFeatureClass pFfrFC
                                        , Dictionary<string, int> ipWayPointFieldIndices
                                        , Dictionary<string, int> ipNavaidFieldIndices
                                        , Dictionary<string, int> ipFFRFieldIndices)
        {
            // Loads the waypoints with nav_coflag = 1, every navaid and every facility-forming
            // radial into wrapper objects using the supplied field indices, and shows a loading
            // message for each class on the progressor. The waypoint and radial cursors are
            // recycling, so each NextFeature call reuses one feature object; the navaid cursor is
            // not recycling.
            IQueryFilter2 qf = new QueryFilterClass();
            qf.WhereClause = string.Format("{0} = 1", "nav_coflag");
            IFeatureCursor wpcsr = pWptFC.Search(qf, true);

            IFeatureCursor navCsr = pNavaidFC.Search(null, false);

            IFeatureCursor ffrCursor = pFfrFC.Search(null, true);
            IFeature pNavFeature = wpcsr.NextFeature();
            IFeature pFeatureNavaid = navCsr.NextFeature();
            IFeature pFeatureFFR = ffrCursor.NextFeature();
            //start progesser for retrievals
            m_pStepProg.Message = Resources.NavaidSymbologyCaption + " - " + Resources.Loading + " " + pWptFC.AliasName;
            m_pStepProg.Position = 0;
            m_pStepProg.MinRange = 0;
            m_pStepProg.MaxRange = (pNavaidFC.FeatureCount(null) > 0) ? pNavaidFC.FeatureCount(null) : 1;
            m_pStepProg.StepValue = 1;
            m_pStepProg.Show();
            // Each Execute call loads the features afresh, without what earlier calls loaded.
            m_listWaypoint.Clear();
            m_listNavaid.Clear();
            m_listFFR.Clear();
            while (pNavFeature != null)
            {
                WayPointFC oWayPoint = new WayPointFC(pNavFeature, ipWayPointFieldIndices);

                m_listWaypoint.Add(oWayPoint);
                pNavFeature = wpcsr.NextFeature();
            }

            m_pStepProg.Message = Resources.NavaidSymbologyCaption + " - " + Resources.Loading + " " + pNavaidFC.AliasName;
            m_pStepProg.Position = 0;
            m_pStepProg.MinRange = 0;
            m_pStepProg.MaxRange = (pWptFC.FeatureCount(qf) > 0) ? pWptFC.FeatureCount(qf) : 1;
            m_pStepProg.StepValue = 1;
            m_pStepProg.Show();
            while (pFeatureNavaid != null)
            {
                // Each navaid wrapper receives the rule-ID field index that Validate set; Execute
                // compares the wrapper's SymbologyRuleID with the newly chosen ID.
                NavaidFC oNavaidFC = new NavaidFC(pFeatureNavaid, ipNavaidFieldIndices, m_iSymbologyFieldIndex);
                m_listNavaid.Add(oNavaidFC);
                pFeatureNavaid = navCsr.NextFeature();
            }
            m_pStepProg.Message = Resources.NavaidSymbologyCaption + " - " + Resources.Loading + " " + pFfrFC.AliasName;
            m_pStepProg.Position = 0;
            m_pStepProg.MinRange = 0;
            m_pStepProg.MaxRange = (pFfrFC.FeatureCount(null) > 0) ? pFfrFC.FeatureCount(null) : 1;
            m_pStepProg.StepValue = 1;
            m_pStepProg.Show();
            while (pFeatureFFR != null)
            {
                FFRFC oFFRFC = new FFRFC(pFeatureFFR, ipFFRFieldIndices);
                m_listFFR.Add(oFFRFC);
                pFeatureFFR = ffrCursor.NextFeature();
            }
        }
        #endregion
    }
}
