/*
 * Recomputes the no_rpt code of ATS route features for each selected PCat map. Execute handles
 * each PCat instance in two passes inside one edit session. The first pass reads that map's
 * waypoints into a dictionary that maps each client key to a flag. The second pass walks the map's
 * ATS routes with an update cursor and asks GetNRValue for a code built from the route direction,
 * the two end-waypoint flags and the routes' own wpt1/wpt2 desc_3 values; only changed codes are
 * stored. Init must run first to supply the PCat list, track-cancel object and progressor, and
 * Validate checks the workspace, list, environment and schema before Execute.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using AA = ESRI.Production.Aviation.WelreTo;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// Exposed to COM under a fixed GUID with no generated class interface, so hosts reach it
    /// through IAeroProcess.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("A2F4F37E-3A97-489A-8413-3361D1C05B45")]    
    public class AeroATSPopulateNR : Aeronautical.Engine.IAeroProcess
    {
        private IWorkspace m_pAeroWorkspace;
        /// <summary>
        /// Supplied in Init; Continue() is polled after every waypoint, every route and every PCat
        /// instance to detect cancellation.
        /// </summary>
        private ITrackCancel m_pTrackCancel = null;
        private IProductionDatabase m_pProductionDatabase = null;
        private IProductLibrary m_pProductLibrary = null;
        private IPCatEnvironment m_pPCatEnvironment = null;
        /// <summary>
        /// Maps to process; null until Init runs, and an empty list makes Execute return
        /// NotApplicable before any edit session starts.
        /// </summary>
        private IPCatInstanceList m_ipPCatInstanceList = null;
        /// <summary>
        /// Taken from the track-cancel object in Init; Execute resets its message, range and
        /// position at the start of each pass.
        /// </summary>
        private IStepProgressor m_pStepProg;
        
        #region COM Registration Methods
        /// <summary>
        /// Runs during COM registration of the assembly and adds this class to the aeronautical
        /// process component category; Unreg removes it again.
        /// </summary>
        [ComRegisterFunction()]
        private static void Reg(string regKey)
        {
            ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes.IAeroProcessComponenetCategory.Register(regKey);
        }
        [ComUnregisterFunction()]
        private static void Unreg(string regKey)
        {
            ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes.IAeroProcessComponenetCategory.UnRegister(regKey);
        }
        #endregion

        #region Waypoint Note Output Polygon Dataset
        public static ESRI.ArcGIS.Geodatabase.IDataset pWptFC
        {
            get;
            set;
        }
        #endregion

        #region Implemented IAeroProcess Members

        /// <summary>
        /// Name and Description both return the same resource string.
        /// </summary>
        public string Name
        {
            get { return Aviation.WelreTo.Properties.Resources.ATSPopNR; }
        }

        public string Description
        {
            get { return Aviation.WelreTo.Properties.Resources.ATSPopNR; }
        }

        /// <summary>
        /// Returns NotApplicable for an empty PCat list, Success when every map finished, Canceled
        /// when the user stopped the run, and Failed on any exception.
        /// </summary>
        public Aeronautical.Engine.aeroProcessExecuteResult Execute()
        {
            Aeronautical.Engine.aeroProcessExecuteResult processResult = Aeronautical.Engine.aeroProcessExecuteResult.aeroProcessExecuteResultFailed;
            try
            {
                //// Nothing to process in the COM, if no pcat id is picked.
                if (m_ipPCatInstanceList.Count == 0)
                {
                    return Aeronautical.Engine.aeroProcessExecuteResult.aeroProcessExecuteResultNotApplicable;
                }

                bool isCanceled = false;
                string pcatMapID = string.Empty;

                // Both classes are opened from the shared production database workspace, the same
                // workspace Validate checks.
                IFeatureClass pFCWaypoints = GeodatabaseUtilities.Workspace_OpenFeatureClass(Aeronautical.Engine.Utilities.AeroReferenceUtilities.ProductionDatabase.Workspace, "Waypoints");
                IFeatureClass pAtsFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(Aeronautical.Engine.Utilities.AeroReferenceUtilities.ProductionDatabase.Workspace, "ATSRoutes");

                // ATSRoutes field indexes are looked up once and reused for every map.
                int iWpt1_Desc_3_Index = pAtsFC.FindField("wpt1_desc_3");
                int iWpt2_Desc_3_Index = pAtsFC.FindField("wpt2_desc_3");
                int iNR_Index = pAtsFC.FindField("no_rpt");
                int iLstUpdIndex = pAtsFC.FindField("LastUpdate");

                // One edit session spans every PCat instance, so route updates for all maps are
                // saved or discarded together at the end; it is opened on Waypoints, whose
                // workspace also holds ATSRoutes.
                EditSessionHelper editHelper = new EditSessionHelper(pFCWaypoints);
                editHelper.StartEditing(false);
                
                int idx = 0;

                while (idx < m_ipPCatInstanceList.Count && !isCanceled)
                {
                    // A new dictionary for each map, so one map's waypoint flags never affect
                    // another map's routes.
                    Dictionary<string, bool> dicWaypoints = new Dictionary<string, bool>();
                    //// Each time get IPCatInstance from IPCatInstanceList.
                    IPCatInstance pPCatInstance = m_ipPCatInstanceList.Item(idx);
                    pcatMapID = pPCatInstance.PCatID.Path;
                    // Single quotes are doubled so a path such as A'B becomes A''B and stays
                    // inside the SQL string literal; a null path becomes an empty literal.
                    string sqlMapID = (pcatMapID ?? string.Empty).Replace("'", "''");

                    #region Query only needed waypoints                    
                    IQueryFilter pFilter = null;
                    IFeatureCursor pWptCursor = null;
                    IFeature pWptFeature = null;
                    string wptClientkey = string.Empty;
                    
                    // Only waypoint subtypes 0, 1, 4, 5, 6 and 7 of the current map are read;
                    // waypoints of other subtypes never enter the dictionary, so GetNRValue treats
                    // their keys as eligible.
                    pFilter = new QueryFilterClass();
                    //This puts the featureset in cursor in cursor with respect to the current PCatID
                    pFilter.WhereClause = string.Format(@"({0} = 0 or {0} = 1 or {0} = 4 or {0} = 5 or {0} = 6 or {0} = 7) and {1} = '{2}'"
                         , "fc_subtype"
                         , "MapID"
                         , sqlMapID);

                    pWptCursor = pFCWaypoints.Search(pFilter, false);

                    pWptFeature = pWptCursor.NextFeature();

                    m_pStepProg.Message = Aviation.WelreTo.Properties.Resources.PopulateNRBuildingwaypoint + pcatMapID;
                    m_pStepProg.MinRange = 0;
                    m_pStepProg.Position = 0;
                    // A zero count would leave an empty range, so the maximum is held at 1;
                    // FeatureCount runs the query again, separately from the open cursor.
                    if (pFCWaypoints.FeatureCount(pFilter) <= 0)
                    {
                        m_pStepProg.MaxRange = 1;
                    }
                    else
                    {
                        m_pStepProg.MaxRange = pFCWaypoints.FeatureCount(pFilter);
                    }
                    m_pStepProg.StepValue = 1;
                    m_pStepProg.Show();

                    int iWptClientKeyIndex = -1;
                    int iWptSubType = -1;
                    // Field indexes are read from the first feature; with no features the loop
                    // below is skipped and they stay -1.
                    if (pWptFeature != null)
                    {
                        iWptClientKeyIndex = pWptFeature.Fields.FindField("client_key");
                        iWptSubType = pWptFeature.Fields.FindField("fc_subtype");
                    }

                    while (pWptFeature != null)
                    {
                        m_pStepProg.Step();                        
                        //// Get the client key of each waypoint feature.
                        wptClientkey = pWptFeature.get_Value(iWptClientKeyIndex).ToString();

                        // Only the first feature with a given client key sets its flag; later
                        // features with the same key are skipped.
                        if (!dicWaypoints.ContainsKey(wptClientkey))
                        {
                            int fcSubType = SummaryTableUtilities.GetValue<int>(pWptFeature, iWptSubType, -1);

                            // Subtypes 0, 4 and 5 give true, and subtypes 1, 6 and 7 give false; a
                            // null subtype reads as -1 and also gives false.
                            bool flag = (fcSubType == 0
                                        || fcSubType == 4
                                        || fcSubType == 5);
                            dicWaypoints.Add(wptClientkey, flag);
                        }

                        // Each feature's COM object is released before the next is fetched,
                        // instead of waiting for garbage collection.
                        Marshal.ReleaseComObject(pWptFeature);
                        pWptFeature = null;
                        pWptFeature = pWptCursor.NextFeature();
                        // Breaking here sets isCanceled, which also skips the route loop below and
                        // stops the outer loop.
                        if (!m_pTrackCancel.Continue())
                        {
                            isCanceled = true;
                            break;
                        }
                    }
                    #endregion

                    pFilter = new QueryFilterClass();
                    // Routes of subtype 7 or 8 and routes whose no_rpt is 0 are left untouched;
                    // only routes of the current map are selected.
                    pFilter.WhereClause = string.Format(@"({0} <> 7 and {0} <> 8) and {1} <> 0 and {2} = '{3}'"
                        , "fc_subtype"
                        , "no_rpt"
                        , "MapID"
                        , sqlMapID);

                    // The waypoint cursor is released before the variable is reused for the
                    // ATSRoutes update cursor.
                    if (pWptCursor != null)
                    {
                        Marshal.ReleaseComObject(pWptCursor);
                        pWptCursor = null;
                    }

                    // A non-recycling update cursor, so each fetched route is its own object and
                    // Store writes changes back.
                    pWptCursor = pAtsFC.Update(pFilter, false);
                    if (pWptFeature != null)
                    {
                        Marshal.ReleaseComObject(pWptFeature);
                        pWptFeature = null;
                    }
                    pWptFeature = pWptCursor.NextFeature();

                    m_pStepProg.Message = Aviation.WelreTo.Properties.Resources.ATSPopNR + pcatMapID;
                    m_pStepProg.Position = 0;
                    m_pStepProg.MinRange = 0;
                    m_pStepProg.StepValue = 1;
                    if (pAtsFC.FeatureCount(pFilter) <= 0)
                    {
                        m_pStepProg.MaxRange = 1;
                    }
                    else
                    {
                        m_pStepProg.MaxRange = pAtsFC.FeatureCount(pFilter);
                    }
                    // Looked up inside the map loop, although the indexes are the same for every
                    // map.
                    int DirIndx = pAtsFC.FindField("Direction");
                    int Wpt1KeyIndx = pAtsFC.FindField("wpt1_key");
                    int Wpt2KeyIndx = pAtsFC.FindField("wpt2_key");

                    /// declaring outside for perf optimization
                    string dirField, wpt1key1, wpt2key1;
                    bool wpt1IsNRComplete, wpt2IsNRComplete;

                    while (pWptFeature != null && !isCanceled)
                    {
                        m_pStepProg.Step();
                        // Direction is upper-cased so GetNRValue's comparisons with E, W and BW
                        // ignore case.
                        dirField = pWptFeature.get_Value(DirIndx).ToString().ToUpper();
                        wpt1key1 = pWptFeature.get_Value(Wpt1KeyIndx).ToString();
                        wpt2key1 = pWptFeature.get_Value(Wpt2KeyIndx).ToString();

                        // An end counts as NR-complete only when its desc_3 value is exactly C;
                        // null or any other value gives false.
                        if (Utilities.GetValueIsNull(pWptFeature.get_Value(iWpt1_Desc_3_Index))
                            || pWptFeature.get_Value(iWpt1_Desc_3_Index).ToString() != "C")
                        {
                            wpt1IsNRComplete = false;
                        }
                        else
                        {
                            wpt1IsNRComplete = true;
                        }

                        if (Utilities.GetValueIsNull(pWptFeature.get_Value(iWpt2_Desc_3_Index))
                            || pWptFeature.get_Value(iWpt2_Desc_3_Index).ToString() != "C")
                        {
                            wpt2IsNRComplete = false;
                        }
                        else
                        {
                            wpt2IsNRComplete = true;
                        }

                        int nrValue = GetNRValue(dirField, dicWaypoints, wpt1key1, wpt2key1, wpt1IsNRComplete, wpt2IsNRComplete);

                        // A null no_rpt reads as -1, which never equals a computed code, because
                        // GetNRValue returns only 1 to 4.
                        int existingNrValue = SummaryTableUtilities.GetValue<int>(pWptFeature, iNR_Index, -1);

                        // Only routes whose code changes are written, so LastUpdate keeps its old
                        // local time when the stored code already matches.
                        if (nrValue != existingNrValue)
                        {
                            pWptFeature.set_Value(iNR_Index, GetNRValue(dirField, dicWaypoints, wpt1key1, wpt2key1, wpt1IsNRComplete, wpt2IsNRComplete));
                            pWptFeature.set_Value(iLstUpdIndex, System.DateTime.Now);
                            pWptFeature.Store();
                        }

                        if (pWptFeature != null)
                        {
                            Marshal.ReleaseComObject(pWptFeature);
                            pWptFeature = null;
                        }
                        pWptFeature = pWptCursor.NextFeature();
                        if (!m_pTrackCancel.Continue())
                        {
                            isCanceled = true;
                            break;
                        }
                    }

                    ////move on to the next PCatID if any in List
                    idx = idx + 1;
                    // Cancel is checked once more between maps.
                    if (!m_pTrackCancel.Continue())
                    {
                        isCanceled = true;
                        break;
                    }
                }

                // If the run was not cancelled, every map's edits are saved. If it was cancelled,
                // the whole session is discarded, including maps already finished, and the user is
                // told.
                if (!isCanceled)
                {
                    editHelper.StopEditing(true);
                    processResult = Aeronautical.Engine.aeroProcessExecuteResult.aeroProcessExecuteResultSuccess;
                }
                else
                {
                    editHelper.StopEditing(false);
                    processResult = Aeronautical.Engine.aeroProcessExecuteResult.aeroProcessExecuteResultCanceled;
                    System.Windows.Forms.MessageBox.Show(Aviation.WelreTo.Properties.Resources.ProcessingCanceled);
                }
                m_pStepProg.Hide();
                //// Reset the TrackCancel object.
                m_pTrackCancel.Reset();

                return processResult;
            }
            catch (System.Exception ex)
            {
                // Any exception goes to the shared handler and is reported as Failed.
                ExceptionHandler.HandleException(typeof(AeroATSPopulateNR).Namespace, ex);
                return Aeronautical.Engine.aeroProcessExecuteResult.aeroProcessExecuteResultFailed;
            }
        }

        /// <summary>
        /// Must run before Validate or Execute, which read these fields. It copies the shared
        /// production database, product library and PCat environment references. Because of the as
        /// cast, the progressor field is null if pTrackCancel's progressor is not an
        /// IStepProgressor.
        /// </summary>
        public void Init(Aeronautical.Engine.IPCatInstanceList pPCatInstanceList, Int32 lHWnd, ITrackCancel pTrackCancel)
        {
            //// Set the class-level fields.
            m_ipPCatInstanceList = pPCatInstanceList;
            m_pProductionDatabase = AeroReferenceUtilities.ProductionDatabase;
            m_pProductLibrary = AeroReferenceUtilities.ProductLibrary;
            m_pPCatEnvironment = AeroReferenceUtilities.PCatEnvironment;
            m_pAeroWorkspace = m_pProductionDatabase.Workspace;
            m_pTrackCancel = pTrackCancel;
            m_pStepProg = (pTrackCancel.Progressor as IStepProgressor);
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, which shows a message box and returns
        /// FAILED; SUCCESS comes only when the workspace, PCat list, PCat environment and
        /// ATSDBUtils.CheckATSNR all pass. If Init has not run, the first check throws and the
        /// catch returns FAILED.
        /// </summary>
        public Aeronautical.Engine.aeroProcessValidateResult Validate()
        {
            try
            {
                ///// Check the current workspace.
                if (m_pProductionDatabase.Workspace == null)
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(Aviation.WelreTo.Properties.Resources.NotvalidWorkSpace, "aero"), Aviation.WelreTo.Properties.Resources.ATSPopNR, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return Aeronautical.Engine.aeroProcessValidateResult.aeroProcessValidateResultFAILED;
                }

                //// Check whether PCatInstanceList is set. So that the COM will not run while loading.
                if (m_ipPCatInstanceList == null)
                {
                    MessageBox.Show("Could not set PCat Instance List!", Aviation.WelreTo.Properties.Resources.WaypointNotes, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return Aeronautical.Engine.aeroProcessValidateResult.aeroProcessValidateResultFAILED;
                }

                if (m_pPCatEnvironment == null)
                {
                    MessageBox.Show(Aviation.WelreTo.Properties.Resources.NoValidPCat, Aviation.WelreTo.Properties.Resources.WaypointNotes, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return Aeronautical.Engine.aeroProcessValidateResult.aeroProcessValidateResultFAILED;
                }
                bool bChecked = AA.ATSDBUtils.CheckATSNR();

                if (bChecked == false)
                {
                    System.Windows.Forms.MessageBox.Show(Aviation.WelreTo.Properties.Resources.MissingNecessaryFeatureClassesAndOrFields, Aviation.WelreTo.Properties.Resources.WaypointNotes, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return Aeronautical.Engine.aeroProcessValidateResult.aeroProcessValidateResultFAILED;
                }

                return Aeronautical.Engine.aeroProcessValidateResult.aeroProcessValidateResultSUCCESS;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroATSPopulateNR).Namespace, ex);
                return Aeronautical.Engine.aeroProcessValidateResult.aeroProcessValidateResultFAILED;
            }
        }

        /// <summary>
        /// Maps a route's direction and the state of its two end waypoints to an NR code from 1 to
        /// 4. An end qualifies when it is not NR-complete (desc_3 is not C) and is eligible in the
        /// dictionary. Which ends qualify picks a base code, and a W or BW direction then swaps
        /// codes 1 and 2.
        /// </summary>
        private int GetNRValue(string sAwyDir, Dictionary<string,bool> dicWaypoints,string sWpt1Key,string sWpt2Key,bool bIsWpt1Comp,bool bIsWpt2Comp)
        {
            // 4 is the code when neither end qualifies, and also what the catch returns.
            int nrValue = 4;

            try
            {

                // A key missing from the dictionary counts as eligible (true); a key stored as
                // false, from subtype 1, 6 or 7, blocks that end.
                bool bIsWpt1ComporNoComp = dicWaypoints.ContainsKey(sWpt1Key) == false ? true : dicWaypoints[sWpt1Key];

                bool bIsWpt2ComporNoComp =  dicWaypoints.ContainsKey(sWpt2Key) == false ? true : dicWaypoints[sWpt2Key];

                // Both ends qualify: E or W gives 1, and any other direction, including an empty
                // one, gives 3.
                if (bIsWpt1Comp == false && bIsWpt1ComporNoComp == true 
                    && bIsWpt2Comp == false && bIsWpt2ComporNoComp == true)
                {
                    if (sAwyDir == "E" || sAwyDir == "W")
                    {
                        nrValue = 1;
                    }
                    else
                    {
                        nrValue = 3;
                    }
                }
                else if (bIsWpt2Comp == false && bIsWpt2ComporNoComp == true)//if next waypoint is not NR-complete
                {
                    nrValue = 1;
                }
                else if (bIsWpt1Comp == false && bIsWpt1ComporNoComp == true)//if prev waypoint is not NR-complete
                {
                    // Only the first end qualifies: E or W gives 4, and other directions give 2.
                    if (sAwyDir == "E" || sAwyDir == "W")
                    {
                        nrValue = 4;
                    }
                    else
                    {
                        nrValue = 2;
                    }
                }
                else
                {
                    nrValue = 4;
                }

                // Codes 3 and 4 are never changed here. Examples: W with both ends qualifying
                // gives 1 above and then 2 here; BW with only the first end qualifying gives 2 and
                // then 1; E with only the second end qualifying keeps 1.
                if (nrValue == 1 || nrValue == 2)//Non Directional
                {
                    if (sAwyDir == "W" || sAwyDir == "BW")
                    {
                        if (nrValue == 1)
                        {
                            nrValue = 2;
                        }
                        else
                        {
                            nrValue = 1;
                        }
                    }
                }

                return nrValue;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroATSPopulateNR).Namespace, ex);
                // Falls back to 4 after the exception has been reported.
                return 4;
            }
        }

        #endregion
    }
}
