using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.DisplayUI;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.PCat;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Desktop;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.Reviewer.Public.Desktop;
using ESRI.Reviewer.Public.Engine;

namespace ESRI.Production.Aviation.WelreTo
{
	/// <summary>
	/// Global variables and product catalog lookups.
	/// </summary>
	[
        ComVisible(true),
        Guid("D343952E-6253-4EEA-821D-C591C4E13554"),
        ClassInterface(ClassInterfaceType.None)
    ]

    public class modGlobalVars
    {
        /// <summary>
        /// Index -8 as passed to the Win32 window-long functions, which selects a window's parent
        /// or owner handle.
        /// </summary>
        public const short GWL_HWNDPARENT = (-8); 

        /// <summary>
        /// Database cycle datetime
        /// </summary>
        public static System.DateTime g_CycleDate;

        /// <summary>
        /// Enroute IFeatureWorkspace
        /// </summary>
        public static IFeatureWorkspace g_pEnrouteFWS;

        /// <summary>
        /// Enroute Reviewer results workspace
        /// </summary>
        public static IFeatureWorkspace g_pReviewerFWS;

        /// <summary>
        /// Write Enroute Reviewer errors to a Reviewer results geodatabase
        /// </summary>
        public static bool g_bWrite2Reviewer;

        /// <summary>
        /// Public ATS FeatureClass
        /// </summary>
        public static IFeatureClass g_ATSRoutes;
        
        public static ITable g_TableATS;

        /// <summary>
        ///  OEM IFeatureClass
        /// </summary>
        public static ITable g_OffRouteMCALUT;
        /// <summary>
        /// OEM Indicator
        /// </summary>
        public static bool g_bProcessOffRouteMCA;
        /// <summary>
        /// Public Airspace FeatureClass
        /// </summary>
        public static IFeatureClass g_Airspace;

        /// <summary>
        /// ORTCA Points featureclass
        /// </summary>
        public static IFeatureClass g_ORTCAPoint;
        
        /// <summary>
        /// Public Waypoints FeatureClass
        /// </summary>
        public static IFeatureClass g_Waypoints;

        /// <summary>
        /// Map boundary featureclass
        /// </summary>
        public static IFeatureClass g_BdryClass;

        /// <summary>
        /// NavigationAid NavTable
        /// </summary>
        public static ITable g_NavTable;

        /// <summary>
        /// Reason for rerun message 
        /// </summary>
        public static string g_sChangeFileName;

        /// <summary>
        /// Stop Procession flag
        /// </summary>
        public static bool g_blnIsChecked;

        /// <summary>
        /// for progress bar
        /// </summary>
        public static IProgressDialogFactory g_pProgDlgFact;
        /// <summary>
        /// for progress bar
        /// </summary>
        public static IStepProgressor g_pStepProg;
        /// <summary>
        /// for progress bar
        /// </summary>
        public static ITrackCancel g_pTrackCancel;
        /// <summary>
        /// progress bar dialog
        /// </summary>
        public static IProgressDialog2 g_pProgDlg;
        /// <summary>
        /// for progress bar
        /// </summary>
        public static bool g_bContinueTrack;

        /// <summary>
        /// for Version Dependency
        /// </summary>
        public static bool g_bVersionCheck;

        /// <summary>
        /// Enroute database location
        /// </summary>
        public static string g_EnrouteLoc;
        /// <summary>
        /// Table to Store Carto Create info
        /// </summary>
        public static ITable g_CartoCreateTbl;

        /// <summary>
        /// Used by Auto Generation to store Enroute Product Catalog identification info.  Contains items for all maps by Instance ID
        /// </summary>
        public static Dictionary<int, IPCatInstance> g_pPCatInstancesEnroute;
        /// <summary>
        /// Used by Auto Generation to store AACD/TD Product Catalog identification info.  Contains items for all maps by Instance ID
        /// </summary>
        public static Dictionary<int, IPCatInstance> g_pPCatInstancesAACDTD;
        /// <summary>
        /// Used by Auto Generation to store AP1B Product Catalog identification info.  Contains items for all maps by Instance ID
        /// </summary>
        public static Dictionary<int, IPCatInstance> g_pPCatInstancesAP1B;
        /// <summary>
        /// Used by Auto Generation to store Product Catalog identification info.  Contains list of all maintained MapIds
        /// This dictionary serves the same purpose as g_pPCatInstancesEnroute, g_pPCatInstancesAACDTD and g_pPCatInstancesAP1B,
        /// but can also be used to compare faster with g_pPCatShortToFullMapIdDict.ContainsKey(key) and is used by 
        /// CAT checks ExcludeNonMaintainedPcatInstances function.  By having them together in one dictionary, this result can be
        /// compared and used without iterating through all three dictionaries.  
        /// </summary>
        public static Dictionary<string, int> g_pPCatMaintainedInstances;
        /// <summary>
        /// Used by Auto Generation to store Short and Full MapIds and determine if a MapId is maintained.  CAT checks
        /// can filter out non-maintained PCat instances by using ExcludeNonMaintainedPcatInstances function.
        /// </summary>
        public static Dictionary<string, string> g_pPCatShortToFullMapIdDict;

        /// <summary>
        /// Dictionary of AIXM instances and their associated geometry, where instance key is the FeatureName partial as generated
        /// by <see cref="PCatUtilities.GetPCatInstanceFeatureNamePartial"/>.  Key contains no brackets '[...]'.
        /// </summary>
        public static Dictionary<IPCatInstance, IGeometry> g_pPCatInstanceGeometryDictionary;

        /// <summary>
        /// Used by Auto Generation to store Products and MapIds and then get the item names for shortnames specified in txt file
        /// in Check_UnInstancedMapIdMethod5
        /// </summary>
        public static Dictionary<string, List<string>> g_DictClientKeyWithMutiMapID = new Dictionary<string, List<string>>();

        /// <summary>
        /// Dictionary where key index is MapIDs in the "Product::Edition" format and stores related
        /// Instance information.  It is used to quickly determine a given instance's definition information
        /// when auto-determining settings.
        /// </summary>
        public static Dictionary<string, Dictionary<int, IPCatInstance>> g_DictAeroProducts = new Dictionary<string, Dictionary<int, IPCatInstance>>();

        /// <summary>
        /// Used by Autogen and checks for debugging
        /// </summary>
        public static ITraceDebugger g_Debugger;

        public static IRevSession g_pRevSession;
        public static IRevTable g_pRevTable;

        public static ITrackCancel g_pTrackCancelReviewer;
        public static IRevResultEnum g_pRevResultEnum;
        public static IToolResultStatisticCollection g_pToolResultStatisticCollection;

        /// <summary>
        /// Keys are not assigned anywhere here. Callers decide what the int identifies.
        /// </summary>
        public static Dictionary<int, IRevResultEnum> g_pRevResultEnumDictionary;
        #region ATS field names
        /// <summary>
        /// The ATS route layer and the names of the ATSRoutes fields that modATSUtilities reads and writes.
        /// </summary>
        public const string ATSLayerName = "ATSRoutes";
        public const string g_ATSField = "ats_ident";
        public const string g_WptIdent1Field = "wpt1_ident";
        public const string g_WptIdent2Field = "wpt2_ident";
        public const string g_LLimitFieldName = "lower_limit";
        public const string g_ULimitFieldName = "upper_limit";
        public const string g_WidthFldName = "width";
        public const string g_ConcatFieldName = "ident_concat";
        public const string g_DescCode3WptFieldName1 = "wpt1_desc_3";
        public const string g_DescCode3WptFieldName2 = "wpt2_desc_3";
        public const string g_DistFieldName = "distance";
        public const string g_TotDistFieldName = "total_dist";
        public const int g_TotDistDefaultValue = 0;
        public const string g_FreqClsFieldName = "freq_class";
        public const string g_SubTypeFldName = "fc_subtype";
        public const string g_ADVFlgFieldName = "advisory_flag";
        #endregion ATS field names

        #region Delimiters
        /// <summary>
        /// Separates product from instance name in short MapIds, as in "Product::Instance".
        /// </summary>
        public const string DELIMITER = "::";
        #endregion Delimiters

        #region FCIndex
        /// <summary>
        /// These indices are positions in sFCNames, so each constant must match the slot filled in
        /// SetFCNames.
        /// </summary>
        public const short AIRBDRY_INDEX = 0;
        public const short ARPTS_INDEX = 1;
        public const short ATSROUTES_INDEX = 2;
        public const short AVOIDANCE_INDEX = 3;
        public const short CHART_INDEX = 4;
        public const short HLDPTTRN_INDEX = 5;
        public const short LANDBDRY_INDEX = 6;
        public const short MTR_INDEX = 7;
        public const short NAVAIDS_INDEX = 8;
        public const short ORTCA_INDEX = 9;
        public const short REFUELING_INDEX = 10;
        public const short SUAS_INDEX = 11;
        public const short WPT_INDEX = 12;

        #endregion FCIndex

        #region FCNames
        /// <summary>
        /// string holding IdServer Feature Class names
        /// </summary>
        public static string[] sFCNames = new string[13];
        /// <summary>
        /// This is an instance method that fills a static array, so sFCNames holds only nulls until
        /// some instance has called it.
        /// </summary>
        public void SetFCNames()
        {
            sFCNames[AIRBDRY_INDEX] = "AirBoundaryArea";
            sFCNames[ARPTS_INDEX] = "Airports";
            sFCNames[ATSROUTES_INDEX] = "ATSRoutes";
            sFCNames[AVOIDANCE_INDEX] = "Avoidance";
            sFCNames[CHART_INDEX] = "ChartNotes";
            sFCNames[HLDPTTRN_INDEX] = "HoldingPattern";
            sFCNames[LANDBDRY_INDEX] = "LandBoundaryArea";
            // Slots are filled out of numeric order. Each name must still sit at the index of its
            // *_INDEX constant, so Navaids is 8 and MTR is 7.
            sFCNames[NAVAIDS_INDEX] = "Navaids";
            sFCNames[MTR_INDEX] = "MTR";
            sFCNames[ORTCA_INDEX] = "ORTCA";
            sFCNames[REFUELING_INDEX] = "Refueling";
            sFCNames[SUAS_INDEX] = "SpecialUseAirspace";
            sFCNames[WPT_INDEX] = "Waypoints";
        }

        #endregion FCNames

        /// <summary>
        /// Populates the PCatShortToFullMapIdDict, which allows us to determine the full path MapId (storing the PCat ID Path)
        /// from the short MapId (Product::InstanceName).
        /// </summary>
        /// <param name="pPCatClass"></param>
        public static void BuildMapIdDictionaryClass(IPCatClass pPCatClass)
        {
            try
            {

                // Each level of the catalog (class, series, product) catches its own exceptions. A
                // failure in one branch is logged and the walk moves on to the next branch.
                for (int i = 0; i <= pPCatClass.RelatedSeries.Count - 1; i++) // Loop through PCat Series
                {
                    BuildMapIdDictionarySeries(pPCatClass.RelatedSeries.Item(i));
                }

            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, exc);
            }
        }

        /// <summary>
        /// Populates the PCatShortToFullMapIdDict, which allows us to determine the full path MapId (storing the PCat ID Path)
        /// from the short MapId (Product::InstanceName).
        /// </summary>
        /// <param name="pPCatSeries"></param>
        public static void BuildMapIdDictionarySeries(IPCatSeries pPCatSeries)
        {
            try
            {
                // The Count guard is redundant with the loop bound but harmless. An empty series
                // adds nothing.
                if (pPCatSeries.RelatedProducts.Count > 0)
                {
                    for (int j = 0; j <= pPCatSeries.RelatedProducts.Count - 1; j++) // Loop through PCat Products
                    {
                        BuildMapIdDictionaryProduct(pPCatSeries.RelatedProducts.Item(j));
                    }
                }
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, exc);
            }
        }

        /// <summary>
        /// Populates the PCatShortToFullMapIdDict, which allows us to determine the full path MapId (storing the PCat ID Path)
        /// from the short MapId (Product::InstanceName).
        /// </summary>
        /// <param name="pPCatProduct"></param>
        public static void BuildMapIdDictionaryProduct(IPCatProduct pPCatProduct)
        {
            try
            {
                
                // g_pPCatShortToFullMapIdDict must already exist, so this is normally reached
                // through BuildMapIdDictionary, which creates it.
                for (int k = 0; k <= pPCatProduct.RelatedInstances.Count - 1; k++) // Loop through PCat Instances
                {
                    IPCatInstance pPCatInstance = pPCatProduct.RelatedInstances.Item(k);

                    string sKeyMapId;
                    // Instances named after their own product, and the two named H-16 instances,
                    // are keyed by instance name alone with no "Product::" prefix.
                    if (pPCatInstance.PCatID.InstanceName.ToUpper() == pPCatInstance.PCatID.ProductName.ToUpper() ||
                        pPCatInstance.PCatID.InstanceName.ToUpper() == "ENAME H-16 (EAST MED AREA)" ||
                        pPCatInstance.PCatID.InstanceName.ToUpper() == "ENAME H-16 (WEST MED AREA)")
                    {
                        sKeyMapId = pPCatInstance.PCatID.InstanceName;
                    }
                    else
                    {
                        sKeyMapId = pPCatInstance.PCatID.ProductName + DELIMITER + pPCatInstance.PCatID.InstanceName;
                    }

                    //Dictionary only allows one instance of any key.  We only store the first one found. 
                    // For example, for TAC Chart, make sure we get [TAC Chart::TAC Chart 202] rather than [TAC Chart Standard::TAC Chart 202].
                    // Since the Chart instance comes first in the ClassKey.txt file
                    if (!g_pPCatShortToFullMapIdDict.ContainsKey(sKeyMapId.ToUpper()))
                    {
                        g_pPCatShortToFullMapIdDict.Add(sKeyMapId.ToUpper(), pPCatInstance.PCatID.Path);
                    }
                }
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, exc);
            }
        }
        /// <summary>
        /// Populates g_pPCatShortToFullMapIdDict dictionary used for auto-generation to determine the full PCat
        /// instance path and store it in a dictionary.  The dictionary is simple with a key (Product::Instance)
        /// and a value (Full path used to retrieve the PCat instance directly) and allows us to quickly determine
        /// the full path stored in each PCat instance (used for setting MapId in auto-generation)
        /// </summary>
        public static void BuildMapIdDictionary()
        {
            try
            {
                // The dictionary is recreated on every call, so a rebuild discards the earlier
                // entries instead of merging with them.
                g_pPCatShortToFullMapIdDict = new Dictionary<string, string>(); 

                // With no product library, or no PCat environment, the dictionary is left empty
                // rather than null.
                if (AeroReferenceUtilities.ProductLibrary != null)
                {
                    IPCatEnvironment pPCatEnvironment = ((IProductEnvironment)AeroReferenceUtilities.ProductLibrary).FindComponentByName(ProductionMappingConstants.PCatEnvironmentName) as IPCatEnvironment;

                    if (pPCatEnvironment != null)
                    {
                        for (int i = 0; i < pPCatEnvironment.Solutions.Count; i++) // Loop through PCat Solutions
                        {
                            IPCatSolution pPCatSolution = pPCatEnvironment.Solutions.Item(i);
                            for (int j = 0; j < pPCatSolution.RelatedClasses.Count; j++) // Loop through PCat Classes
                            {
                                BuildMapIdDictionaryClass(pPCatSolution.RelatedClasses.Item(j));
                            }
                        }
                    }
                }
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, exc);
            }
        }

        /// <summary>
        /// Loops through the CDR Instances MapIds, creates a dictionary for MaintainedMapIds, tells the
        /// feature class engine to create the geometry dictionary, and then creates dictionary of dictionaries
        /// </summary>
        public static void BuildInstancesDictionary()
        {
            //Setup the Dictionaries
            g_pPCatInstancesAACDTD = new Dictionary<int, IPCatInstance>();
            // All dictionaries are recreated before the database is checked, so an early return
            // leaves them empty rather than stale.
            g_pPCatInstancesEnroute = new Dictionary<int, IPCatInstance>();
            g_pPCatInstancesAP1B = new Dictionary<int, IPCatInstance>();
            g_pPCatMaintainedInstances = new Dictionary<string, int>();
            g_pPCatInstanceGeometryDictionary = new Dictionary<IPCatInstance, IGeometry>();
            
            ICDRInstanceCollection pCDRInstanceCollection = null;
            //Get the list of CDRInstances
            if (AeroReferenceUtilities.ProductionDatabase != null)
            {
                IPDEnvironment pPDEnvironment = AeroReferenceUtilities.ProductionDatabase.FindComponentByName(ProductionMappingConstants.PDEnvironmentName) as IPDEnvironment;
                if (pPDEnvironment != null)
                {
                    pCDRInstanceCollection = pPDEnvironment.CDRInstanceManager.GetAll();
                }
            }

            // Returns with empty dictionaries when there is no production database, no PD
            // environment, or no CDR instances.
            if (pCDRInstanceCollection == null)
            {
                return;
            }

            //get PCatInstances for the maintained MapIds and put them into dictionaries that support MapId logic
            for (int i = 0; i <= pCDRInstanceCollection.Count - 1; i++)
            {
                IPCatInstance pPCatInstance = pCDRInstanceCollection.Item(i).PCatInstance;
                if (pPCatInstance != null)
                {
                    // Each class list is keyed by its own running count, so keys run 0, 1, 2 and
                    // so on in collection order.
                    if (pPCatInstance.PCatID.ClassName.ToUpper() == "AACDTD")//AACDTD
                    {
                        g_pPCatInstancesAACDTD.Add(g_pPCatInstancesAACDTD.Count, pPCatInstance);
                    }
                    if (pPCatInstance.PCatID.ClassName.ToUpper() == "ENROUTE")//Enroute
                    {
                        g_pPCatInstancesEnroute.Add(g_pPCatInstancesEnroute.Count, pPCatInstance);
                    }
                    if (pPCatInstance.PCatID.ClassName.ToUpper() == "AP1B")//AP1B
                    {
                        g_pPCatInstancesAP1B.Add(g_pPCatInstancesAP1B.Count, pPCatInstance);
                    }
                    // Dictionary.Add throws on a duplicate key, and this method has no catch. Two
                    // CDR instances with the same PCat path, or the same instance object in line
                    // 827, end the build with an exception.
                    g_pPCatMaintainedInstances.Add(pPCatInstance.PCatID.Path, 0);

                    // Geometry is fetched for every maintained instance, whatever its class, and
                    // stored against the instance object itself.
                    IGeometry pGeometry = PCatUtilities.GetPCatInstanceGeometry(pPCatInstance);
                    g_pPCatInstanceGeometryDictionary.Add(pPCatInstance, pGeometry);

                }
            }
        }

        /// <summary>
        /// Gets the mapID from the sInstanceName by terminating the returned string when hitting the first bracket.
        /// </summary>
        /// <param name="sInstanceName">Name of the instance to use.</param>
        /// <returns>Returns the MapID from the instance name.</returns>
        public string GetMapIdWithoutBrackets(string sInstanceName)
        {
            try
            {
                RegexOptions regexOptions = RegexOptions.IgnoreCase;
                Regex reg1 = new Regex(@"\(", regexOptions);
                // The greedy ".*" runs up to the last "(" on the line. For example, "H-16 (A) (B)"
                // yields "H-16 (A)", not "H-16".
                Regex reg2 = new Regex(@".*(?=\()", regexOptions);
                Match match_MapID;
                MatchCollection matches = reg1.Matches(sInstanceName);
                string sMapID = string.Empty;

                // A name with no "(" returns an empty string, not the name unchanged.
                if (matches.Count > 0)
                {
                    matches = null;
                    matches = reg2.Matches(sInstanceName);
                    match_MapID = matches[0];
                    sMapID = match_MapID.Value.Trim();
                }
                    
                
                return sMapID;
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, exc);
            }
            // Reached only after an exception has been handled, for example a null sInstanceName.
            return "";
        }
    }
}
