/*
 * Recomputes the total_dist of ATS route segments for each map in the selected product instance
 * list and writes changed values back inside one edit session. For each map, Execute loads that
 * map's ATSRoutes rows into memory. It walks each chain of connected segments with the same
 * ats_ident, forward and then backward from a start segment, and sums their segment distances
 * until a waypoint marked C, a waypoint from GetWptKeysWithNavCoFlg, a loop or a dead end stops
 * it. One segment per chain is chosen to hold the sum and the others are queued for -1; further
 * passes handle rows whose two waypoints are both marked C, rows of subtype 9, and the AbbrIt
 * field, before an update cursor writes the queued values. Init must run first, because Validate
 * and Execute read the database, workspace, instance list and progressor it stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// No class interface is generated, so COM clients see only the implemented interfaces, and the
    /// fixed Guid keeps the class identifier the same across builds.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("A4A86F2A-9E0E-465B-9FB9-58A5ECFC92F3")]
    [ComVisible(true)]
	public class AeroATSTotalDis : IAeroProcess
	{
		#region Variables
		/// <summary>
		/// Supplied by Init and polled after each step of every loop; a false Continue stops all
		/// remaining loops and leads to the edits being discarded.
		/// </summary>
		private ITrackCancel m_pTrackCancel = null;
		/// <summary>
		/// Taken from AeroReferenceUtilities in Init; its workspace is the one edited in Execute
		/// and checked in Validate.
		/// </summary>
		private IProductionDatabase m_pProductionDatabase = null;
		private IProductLibrary m_pProductLibrary = null;
		/// <summary>
		/// Set only when a production database was found; Validate rejects the run when it is null.
		/// </summary>
		private IPCatEnvironment m_pPCatEnvironment = null;
		/// <summary>
		/// Each item is one map: Execute takes the map ID from its path and its first related AOI,
		/// and runs one full pass per item.
		/// </summary>
		private IPCatInstanceList m_ipPCatInstanceList = null;
		/// <summary>
		/// Progressor of the track cancel, reset and reused for each progress phase of each map.
		/// </summary>
		private IStepProgressor m_pStepProg = null;
		/// <summary>
		/// Workspace from which ATSRoutes is opened; Init sets it to the production database
		/// workspace.
		/// </summary>
		private IWorkspace m_pAeroWorkspace = null;
		/// <summary>
		/// Created lazily by InitDebugger on the first Validate or Execute call, whichever comes
		/// first.
		/// </summary>
		private ITraceDebugger m_pDebugger = null;
		#endregion
		
		#region Properties
		/// <summary>
		/// The text comes from the project's resources, as does Name.
		/// </summary>
		public string Description
		{
			get
			{
				return Properties.Resources.ProcessCalcTotalDistance;
			}
		}

		public string Name
		{
            get { return Properties.Resources.ProcessAtsCalDistance; }
		}

        #endregion

        #region COM Registration
        /// <summary>
        /// Called during COM registration to add the class to the aeronautical process component
        /// category under the given key; Unreg removes it again.
        /// </summary>
        [ComRegisterFunction]
        private static void Reg(string regKey)
        {
            ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes.IAeroProcessComponenetCategory.Register(regKey);
        }

        [ComUnregisterFunction]
        private static void Unreg(string regKey)
        {
            ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes.IAeroProcessComponenetCategory.UnRegister(regKey);
        }
        #endregion

        #region Inherited Functions
        /// <summary>
        /// Returns InvalidSelection when the list is empty, Success after saving edits, Canceled
        /// after discarding them on a user cancel, and Failed after discarding them on any
        /// exception. All maps share one edit session, so a cancel or error during a later map also
        /// drops the edits already made for earlier maps.
        /// </summary>
        public aeroProcessExecuteResult Execute()
		{
			string NextWaypoint;

			if(m_ipPCatInstanceList.Count == 0)
				return aeroProcessExecuteResult.aeroProcessExecuteResultInvalidSelection;

			ATSTotalDistRow pFeature = null;
			ATSTotalDistRow pCalcTotDistFeat = null;
			ATSTotalDistRow pCalcSegDistFeat = null;
			ATSTotalDistRow pLastSegmentFeature = null;
			ATSTotalDistRow pNextSegmentFeature = null;
			ATSTotalDistRow pRNAVFeature = null;
			// Maps an OID to the total_dist value to write, with -1 for segments that do not hold
			// a route total; rebuilt for each map. Every add checks ContainsKey first, so the
			// first value queued for an OID wins, and the one Remove below is the only way to
			// replace it.
			Dictionary<int, double> ChangedObjectIds = null;
			// OIDs whose AbbrIt is to be set to 0.
			List<int> AbbrItChanges = null;
			ICursor pQSCursor = null;
			IRow pRow = null;
			IFeatureCursor pFeatureCursor = null;
			IFeature pFeat = null;
			EditSessionHelper pEdSessH = null;
			
			try
			{
				bool CancelFlg = false;
				// The debugger may already exist from an earlier Validate call.
				if (m_pDebugger == null)
				{
					InitDebugger();
				}

				m_pDebugger.PrintDebug(Properties.Resources.IAeroProcessExecuteEnter);
				m_pDebugger.AddIndent();

				// The production workspace is also cast to IWorkspaceEdit for the edit session.
				IFeatureWorkspace pFeatWrk = (IFeatureWorkspace) m_pProductionDatabase.Workspace;
				IWorkspaceEdit pWkSpcEdt = (IWorkspaceEdit) pFeatWrk;

				m_pDebugger.PrintDebug(Properties.Resources.OpenFeatureClassATSRoutes);
				// Read once for all maps; a walk stops at any waypoint whose client key is in this
				// list.
				List<string> WptKeysWithNavFlgOn = GetWptKeysWithNavCoFlg();
				IFeatureClass pATSRouteFeatClass = GeodatabaseUtilities.Workspace_OpenFeatureClass(m_pAeroWorkspace, "ATSRoutes");

				m_pDebugger.PrintDebug(Properties.Resources.OpenFeatureClassATSRoutesExecuted);

				double dRoute_Distance;
				bool bNavOff;

                // Field names are resolved once into indices and handed to each row wrapper.
                string[] fieldList = new string[] { "wpt1_key", "wpt2_key", "wpt1_desc_1", 
							"wpt2_desc_1", "ats_ident", "client_key", "total_dist", 
							"MapID", "distance", "wpt1_desc_3", "wpt2_desc_3", "fc_subtype",
							"AbbrIt"};

                Dictionary<string, int> idxList = ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables.SummaryTableUtilities.GetFieldIndices(pATSRouteFeatClass.Fields, fieldList, true);

				//client keys of the routes that have already been walked
				List<string> checkedKeys = new List<string>();

				bNavOff = false;
				// A single edit session spans every map; it is closed in the success, cancel and
				// catch paths.
				pEdSessH = new EditSessionHelper(pWkSpcEdt);
				pEdSessH.StartEditing(false);

				int i = 0;
				int ATSRouteCount = 0;
				IPCatInstance ipPCatInstance = null;
				string szMapID = String.Empty;
				IPCatAOI AOI = null;
				IRelationalOperator RelatedAOIsShape = null;

				// One iteration per map, ending early once cancel is flagged.
				while (ATSRouteCount < m_ipPCatInstanceList.Count && CancelFlg != true)
				{
					ipPCatInstance = (IPCatInstance)m_ipPCatInstanceList.Item(ATSRouteCount);
					// The instance path is used as the MapID value that selects this map's route
					// rows.
					szMapID = ipPCatInstance.PCatID.Path;

					m_pDebugger.PrintDebug(Properties.Resources.StartEditing);
					m_pDebugger.PrintDebug(Properties.Resources.StartEditingExe);

					//Create a selection set of ATSRoutes for the current Map ID
                    AOI = (IPCatAOI)ipPCatInstance.RelatedAOIs.Item(0);

                    //Get relational Operation ie. Within... AOI
                    if (!Utilities.GetValueIsNull(ipPCatInstance))
                    {
                        // The AOI shape is simplified before it is used as a relational operator,
                        // because ArcObjects relational tests expect simple geometry; each row
                        // wrapper receives the operator.
                        ITopologicalOperator pTOShapeAOI = (ITopologicalOperator)AOI.Shape;
                        pTOShapeAOI.Simplify();
                        RelatedAOIsShape = (IRelationalOperator)pTOShapeAOI;
                    }

                    IQueryFilter pFeatureACQF = (IQueryFilter2)new QueryFilterClass();
					pFeatureACQF.SubFields = "*";
					// Single quotes in the map ID are doubled so the value stays inside the SQL
					// string literal, and a null path becomes an empty string. The same filter is
					// reused later for the update cursor.
					pFeatureACQF.WhereClause = "MAPID = '" + (szMapID ?? String.Empty).Replace("'", "''") + "'";
					m_pDebugger.PrintDebug(Properties.Resources.SelectionSet);
					// A non-recycling cursor, so each row is a separate object; each row is
					// released as soon as its wrapper has been built.
					pQSCursor = (ICursor) pATSRouteFeatClass.Search(pFeatureACQF, false);
					pRow = pQSCursor.NextRow();

                    List<ATSTotalDistRow> lATSRouteRowList = new List<ATSTotalDistRow>();
                    while (pRow != null)
                    {
                        ATSTotalDistRow pATSRouteRow = new ATSTotalDistRow(pRow, idxList, RelatedAOIsShape);

                        // Wrappers reporting an OID of -99999 are left out of every later pass.
                        if (pATSRouteRow.OID != -99999)
                            lATSRouteRowList.Add(pATSRouteRow);

                        if (pRow != null)
                        {
                            Marshal.ReleaseComObject(pRow);
                            pRow = null;
                        }

                        pRow = pQSCursor.NextRow();
                    }

                    if (pQSCursor != null)
                    {
                        Marshal.ReleaseComObject(pQSCursor);
                        pQSCursor = null;
                    }

					m_pDebugger.PrintDebug(Properties.Resources.SelectionSetExecuted);

					// The queues are rebuilt per map because the update cursor below only sees
					// this map's rows.
					ChangedObjectIds = new Dictionary<int, double>();
					AbbrItChanges = new List<int>();

                    if (lATSRouteRowList.Count > 0)
                    {
                        // Start segments exclude subtypes 7, 8 and 9, and exclude segments whose
                        // two waypoints are both marked C; those two-C segments are handled by the
                        // later pass.
                        List<ATSTotalDistRow> lATSRouteChecked = lATSRouteRowList.Where(oATSRouteRow => oATSRouteRow.FcSubtype != 7 && oATSRouteRow.FcSubtype != 8 && oATSRouteRow.FcSubtype != 9 &&
                                                                                                 (oATSRouteRow.WPT1Desc3 != "C" || oATSRouteRow.WPT2Desc3 != "C")).ToList<ATSTotalDistRow>();
                        m_pDebugger.PrintDebug(Properties.Resources.UpdateCursorExecuted);

                        int FeatureCount = lATSRouteChecked.Count;
                        m_pDebugger.PrintDebug(Properties.Resources.FeatureCount + " = " + FeatureCount.ToString());
                        // The progress message names the map being processed.
                        m_pStepProg.Message = Properties.Resources.ATSTotDist + "-" + szMapID;
                        m_pStepProg.Position = 0;
                        // MaxRange is held at 1 or more so the progressor never gets an empty
                        // range.
                        m_pStepProg.MaxRange = FeatureCount <= 0 ? 1 : FeatureCount;
                        m_pStepProg.MinRange = 0;
                        m_pStepProg.StepValue = 1;
                        m_pStepProg.Show();

                        bool foundSegmentDist;
                        bool isSegDistStopPoint;

                        i = 0;
                        // Worked example, with no segment in a hub and no stop from the waypoint
                        // list: start A (SegDist 10, no total), forward to B (20, total 45), then
                        // C (15, no total), then no match, and C is not incomplete. B becomes the
                        // candidate, C is queued -1, the sum is 20 + 15 + 10 = 45, A is queued -1,
                        // and B is left alone because its stored 45 already matches.
                        for (; i < lATSRouteChecked.Count && CancelFlg != true; i++)
                        {
                            pFeature = lATSRouteChecked[i];
                            //Step the progress bar
                            m_pStepProg.Step();
                            dRoute_Distance = 0.0;

                            foundSegmentDist = false;
                            isSegDistStopPoint = false;

                            pCalcTotDistFeat = pFeature;
                            // Shared by both walks of this start segment, so a circular chain
                            // stops instead of looping, and the backward walk never reuses a
                            // segment the forward walk took.
                            HashSet<ATSTotalDistRow> visitedSegs = new HashSet<ATSTotalDistRow> { pFeature };
                            // Tracks the last walked segment outside a hub; stays null while every
                            // segment seen lies in a hub.
                            pCalcSegDistFeat = pFeature.IsRouteInHub ? null : pFeature;

                            // A start already reached by an earlier walk in this map is skipped,
                            // so its chain is summed only once.
                            if (!checkedKeys.Contains(pFeature.ClientKey))
                            {
                                // Forward walk from the end waypoint, unless that waypoint is
                                // marked C.
                                if (pFeature.WPT2Desc3 != "C")
                                {
                                    pLastSegmentFeature = pFeature;
                                    bNavOff = false;
                                    //Gets WPT2 and get next route
                                    NextWaypoint = pFeature.WPT2Key;
                                    // A start whose end waypoint is in the list walks no segments
                                    // forward.
                                    if (WptKeysWithNavFlgOn.Contains(pFeature.WPT2Key))
                                        bNavOff = true;

                                    while (!bNavOff && CancelFlg != true)
                                    {
                                        // A successor begins where the current segment ends and
                                        // shares the start segment's ats_ident; when several
                                        // match, only the first in list order is taken.
                                        List<ATSTotalDistRow> lATSRouteNextFeat = lATSRouteRowList.Where(oATSRouteRow => oATSRouteRow.FcSubtype != 7 && oATSRouteRow.FcSubtype != 8 && oATSRouteRow.FcSubtype != 9 &&
                                                                               oATSRouteRow.WPT1Key == NextWaypoint && oATSRouteRow.ATSIdent == pFeature.ATSIdent).ToList<ATSTotalDistRow>();

                                        pNextSegmentFeature = lATSRouteNextFeat.Count > 0 ? lATSRouteNextFeat[0] : null;

                                        // A segment already walked closes a circular route.
                                        if (pNextSegmentFeature != null && !visitedSegs.Add(pNextSegmentFeature))
                                            break;

                                        if (!Utilities.GetValueIsNull(pNextSegmentFeature))
                                        {

                                            string sClientID = pNextSegmentFeature.ClientKey;

                                            if (!checkedKeys.Contains(sClientID))
                                                checkedKeys.Add(sClientID);

                                            // Running sum of the walked segments; the start
                                            // segment's own SegDist is added only after both
                                            // walks.
                                            dRoute_Distance = pNextSegmentFeature.SegDist + dRoute_Distance;

                                            if (!pNextSegmentFeature.IsRouteInHub)
                                                pCalcSegDistFeat = pNextSegmentFeature;

                                            // The first walked segment with a positive stored
                                            // total becomes the candidate to hold the sum. Null
                                            // totals, later positive totals and totals that are
                                            // neither positive nor -1 are queued for -1, while a
                                            // stored -1 is left alone.
                                            if (Utilities.GetValueIsNull(pNextSegmentFeature.TotalDist))
                                            {
                                                if (!ChangedObjectIds.ContainsKey(pNextSegmentFeature.OID))
                                                    ChangedObjectIds.Add(pNextSegmentFeature.OID, -1);
                                            }
                                            else
                                            {
                                                if (pNextSegmentFeature.TotalDist > 0)
                                                {
                                                    if (!foundSegmentDist)
                                                    {
                                                        pCalcTotDistFeat = pNextSegmentFeature;
                                                        foundSegmentDist = true;
                                                    }
                                                    else
                                                    {
                                                        if (!ChangedObjectIds.ContainsKey(pNextSegmentFeature.OID))
                                                            ChangedObjectIds.Add(pNextSegmentFeature.OID, -1);
                                                    }
                                                }
                                                else if (pNextSegmentFeature.TotalDist != -1)
                                                {
                                                    if (!ChangedObjectIds.ContainsKey(pNextSegmentFeature.OID))
                                                        ChangedObjectIds.Add(pNextSegmentFeature.OID, -1);
                                                }
                                            }

                                            // The walk ends after taking a segment whose far
                                            // waypoint is marked C or is in the list, so that
                                            // segment is still counted.
                                            if (pNextSegmentFeature.WPT2Desc3 == "C")
                                                bNavOff = true;

                                            if (WptKeysWithNavFlgOn.Contains(pNextSegmentFeature.WPT2Key))
                                                bNavOff = true;

                                            //get next feature
                                            NextWaypoint = pNextSegmentFeature.WPT2Key;

                                            pLastSegmentFeature = pNextSegmentFeature;
                                        }
                                        else
                                        {
                                            // No successor ends the chain; whether this is a stop
                                            // case depends on the last segment taken, or on the
                                            // start segment if none was taken.
                                            isSegDistStopPoint = pLastSegmentFeature.IsIncompleteRoute;
                                            bNavOff = true;
                                        }
                                        if (!m_pTrackCancel.Continue())
                                            CancelFlg = true;
                                    }
                                }

                                // Backward walk from the start waypoint, mirroring the forward
                                // walk with WPT1 and WPT2 swapped.
                                if (pFeature.WPT1Desc3 != "C")
                                {
                                    pLastSegmentFeature = pFeature;
                                    bNavOff = false;
                                    //Gets WPT1 and get next route
                                    NextWaypoint = pFeature.WPT1Key;
                                    if (WptKeysWithNavFlgOn.Contains(pFeature.WPT1Key))
                                        bNavOff = true;

                                    while (!bNavOff && CancelFlg != true)
                                    {
                                        // A predecessor ends where the current segment begins.
                                        List<ATSTotalDistRow> lATSRouteNextFeat = lATSRouteRowList.Where(oATSRouteRow => oATSRouteRow.FcSubtype != 7 && oATSRouteRow.FcSubtype != 8 && oATSRouteRow.FcSubtype != 9 &&
                                                                               oATSRouteRow.WPT2Key == NextWaypoint && oATSRouteRow.ATSIdent == pFeature.ATSIdent).ToList<ATSTotalDistRow>();

                                        pNextSegmentFeature = lATSRouteNextFeat.Count > 0 ? lATSRouteNextFeat[0] : null;

                                        // A segment already walked closes a circular route.
                                        if (pNextSegmentFeature != null && !visitedSegs.Add(pNextSegmentFeature))
                                            break;

                                        if (pNextSegmentFeature != null)
                                        {
                                            string sClientID = pNextSegmentFeature.ClientKey;

                                            if (sClientID == "G629OCATHITKZINBF")
                                            {
                                                m_pDebugger.PrintDebug("");
                                            }

                                            if (!checkedKeys.Contains(sClientID))
                                                checkedKeys.Add(sClientID);

                                            dRoute_Distance = pNextSegmentFeature.SegDist + dRoute_Distance;

                                            if (!pNextSegmentFeature.IsRouteInHub)
                                                pCalcSegDistFeat = pNextSegmentFeature;

                                            // Same rule as the forward walk; foundSegmentDist is
                                            // shared, so a candidate already found going forward
                                            // turns any further positive total into a -1.
                                            if (Utilities.GetValueIsNull(pNextSegmentFeature.TotalDist))
                                            {
                                                if (!ChangedObjectIds.ContainsKey(pNextSegmentFeature.OID))
                                                    ChangedObjectIds.Add(pNextSegmentFeature.OID, -1);
                                            }
                                            else
                                            {
                                                if (pNextSegmentFeature.TotalDist > 0)
                                                {
                                                    if (!foundSegmentDist)
                                                    {
                                                        pCalcTotDistFeat = pNextSegmentFeature;
                                                        foundSegmentDist = true;
                                                    }
                                                    else
                                                    {
                                                        if (!ChangedObjectIds.ContainsKey(pNextSegmentFeature.OID))
                                                            ChangedObjectIds.Add(pNextSegmentFeature.OID, -1);
                                                    }
                                                }
                                                else if (pNextSegmentFeature.TotalDist != -1)
                                                {
                                                    if (!ChangedObjectIds.ContainsKey(pNextSegmentFeature.OID))
                                                        ChangedObjectIds.Add(pNextSegmentFeature.OID, -1);
                                                }
                                            }

                                            // The backward walk ends on a segment whose start
                                            // waypoint is marked C or is in the list.
                                            if (pNextSegmentFeature.WPT1Desc3 == "C")
                                                bNavOff = true;

                                            if (WptKeysWithNavFlgOn.Contains(pNextSegmentFeature.WPT1Key))
                                                bNavOff = true;

                                            //get next feature
                                            NextWaypoint = pNextSegmentFeature.WPT1Key;

                                            pLastSegmentFeature = pNextSegmentFeature;
                                        }
                                        else
                                        {
                                            // ORed so that a stop found by the forward walk is
                                            // kept.
                                            isSegDistStopPoint = isSegDistStopPoint || pLastSegmentFeature.IsIncompleteRoute;
                                            bNavOff = true;
                                        }

                                        if (!m_pTrackCancel.Continue())
                                            CancelFlg = true;
                                    }
                                }

                                // The stored total of the candidate, captured before any hub swap
                                // below.
                                string historyTotalDist = Convert.ToString(pCalcTotDistFeat.TotalDist);

                                // In a stop case no sum is written: the start segment and the
                                // candidate are both queued for -1, unless they already hold -1.
                                if (isSegDistStopPoint)
                                {
                                    if ((Convert.ToInt32(pFeature.TotalDist) != -1) || (Utilities.GetValueIsNull(pFeature.TotalDist)))
                                    {
                                        if (!ChangedObjectIds.ContainsKey(pFeature.OID))
                                            ChangedObjectIds.Add(pFeature.OID, -1);
                                    }

                                    if ((Convert.ToInt32(pCalcTotDistFeat.TotalDist) != -1) || (Utilities.GetValueIsNull(pCalcTotDistFeat.TotalDist)))
                                    {
                                        if (!ChangedObjectIds.ContainsKey(pCalcTotDistFeat.OID))
                                            ChangedObjectIds.Add(pCalcTotDistFeat.OID, -1);
                                    }
                                }
                                else
                                {
                                    // The start segment's SegDist is counted only here, in the
                                    // non-stop case.
                                    dRoute_Distance = pFeature.SegDist + dRoute_Distance;

                                    // When the candidate lies in a hub and had no stored total, it
                                    // is queued for -1. The total then moves to the last walked
                                    // segment that lies outside a hub, and any -1 queued for that
                                    // segment is withdrawn.
                                    if ((pCalcTotDistFeat.IsRouteInHub) && (pCalcSegDistFeat != null) && Utilities.GetValueIsNull(historyTotalDist))
                                    {
                                        if (!ChangedObjectIds.ContainsKey(pCalcTotDistFeat.OID))
                                            ChangedObjectIds.Add(pCalcTotDistFeat.OID, -1);

                                        // Worked case: candidate H lies in a hub with no stored
                                        // total, and K is the last walked segment outside a hub. H
                                        // is queued -1, any -1 queued for K is removed, and K is
                                        // then queued for the sum because historyTotalDist is
                                        // null.
                                        ChangedObjectIds.Remove(pCalcSegDistFeat.OID);
                                        pCalcTotDistFeat = pCalcSegDistFeat;
                                    }

                                    // When the start segment holds the sum itself, it is queued
                                    // only if its stored total is missing or differs.
                                    if (pFeature == pCalcTotDistFeat)
                                    {
                                        if (Utilities.GetValueIsNull(historyTotalDist) || Convert.ToDouble(historyTotalDist) != dRoute_Distance)
                                        {
                                            if (!ChangedObjectIds.ContainsKey(pCalcTotDistFeat.OID))
                                                ChangedObjectIds.Add(pCalcTotDistFeat.OID, dRoute_Distance);
                                        }
                                    }
                                    else
                                    {
                                        // Otherwise the start segment gives up its total, and the
                                        // candidate receives the sum when it differs from its
                                        // stored value.
                                        if ((pFeature.TotalDist != -1) || (Utilities.GetValueIsNull(pFeature.TotalDist)))
                                        {
                                            if (!ChangedObjectIds.ContainsKey(pFeature.OID))
                                                ChangedObjectIds.Add(pFeature.OID, -1);
                                        }

                                        if (Utilities.GetValueIsNull(historyTotalDist) || Convert.ToDouble(historyTotalDist) != dRoute_Distance)
                                        {
                                            if (!ChangedObjectIds.ContainsKey(pCalcTotDistFeat.OID))
                                                ChangedObjectIds.Add(pCalcTotDistFeat.OID, dRoute_Distance);
                                        }
                                    }
                                }
                            }
                            // Cleared so the next start segment begins without a candidate.
                            pCalcTotDistFeat = null;
                            pFeature = null;
                            if (!m_pTrackCancel.Continue())
                                CancelFlg = true;
                        }
                    }
                    // for 2 compulsory waypoints route
                    List<ATSTotalDistRow> lATSRouteRowCompulsory = lATSRouteRowList.Where(oATSRouteRow => oATSRouteRow.WPT1Desc3 == "C" && oATSRouteRow.WPT2Desc3 == "C"
                                                                                                            && oATSRouteRow.FcSubtype != 9).ToList<ATSTotalDistRow>();

                    m_pStepProg.Message = Properties.Resources.UpdatingRoutesWithTwoCompulsoryWaypoints;
                    m_pStepProg.Position = 0;
                    m_pStepProg.MinRange = 0;
                    m_pStepProg.MaxRange = lATSRouteRowCompulsory.Count <= 0 ? 1 : lATSRouteRowCompulsory.Count;
                    m_pStepProg.StepValue = 1;
                    m_pStepProg.Show();

                    i = 0;
                    for (; i < lATSRouteRowCompulsory.Count && CancelFlg != true; i++)
                    {
                        pFeature = lATSRouteRowCompulsory[i];

                        //Step the progress bar
                        m_pStepProg.Step();

                        bool bValueChanged = false;

                        double dTotalDist = pFeature.SegDist;

                        if (pFeature.TotalDist != dTotalDist)
                            bValueChanged = true;

                        if (bValueChanged && !(ChangedObjectIds.ContainsKey(pFeature.OID)))
                            ChangedObjectIds.Add(pFeature.OID, dTotalDist);

                        if (!m_pTrackCancel.Continue())
                            CancelFlg = true;
                    }

                    // for RNAV route
                    List<ATSTotalDistRow> lATSRouteRowRNAV = lATSRouteRowList.Where(oATSRouteRow => oATSRouteRow.TotalDist != -1
                                                                                                            && oATSRouteRow.FcSubtype == 9).ToList<ATSTotalDistRow>();

                    m_pStepProg.Message = Properties.Resources.UpdatingRNAVRoutes;
                    m_pStepProg.Position = 0;
                    m_pStepProg.MinRange = 0;
                    m_pStepProg.MaxRange = lATSRouteRowRNAV.Count <= 0 ? 1 : lATSRouteRowRNAV.Count;
                    m_pStepProg.StepValue = 1;
                    m_pStepProg.Show();

                    i = 0;
                    for (; i < lATSRouteRowRNAV.Count && CancelFlg != true; i++)
                    {
                        pRNAVFeature = lATSRouteRowRNAV[i];

                        //Step the progress bar
                        m_pStepProg.Step(); ;

                        if (!ChangedObjectIds.ContainsKey(pRNAVFeature.OID))
                            ChangedObjectIds.Add(pRNAVFeature.OID, -1);

                        if (!m_pTrackCancel.Continue())
                            CancelFlg = true;
                    }

                    // Rows whose stored SegDist equals their stored total and whose AbbrIt is 6
                    // are queued for AbbrIt 0; these are values read from the database, not the
                    // totals queued above. The progressor steps only once for this whole phase.
                    List<int> lAbbrItChecked = (from oATSRouteRow in lATSRouteRowList where (oATSRouteRow.SegDist == oATSRouteRow.TotalDist && oATSRouteRow.AbbrIt == 6) select oATSRouteRow.OID).ToList<int>();
                    m_pStepProg.Message = Properties.Resources.UpdatingATSRoutesABBRITField;
                    m_pStepProg.Position = 0;
                    m_pStepProg.MinRange = 0;
                    m_pStepProg.MaxRange = lAbbrItChecked.Count <= 0 ? 1 : lAbbrItChecked.Count;
                    m_pStepProg.StepValue = 1;
                    m_pStepProg.Show();
                    m_pStepProg.Step();
                    AbbrItChanges.AddRange(lAbbrItChecked);

                    IFeatureClassWrite pFCW = pATSRouteFeatClass as IFeatureClassWrite;
                    // The update cursor reuses the MapID filter, so it visits the same rows that
                    // were loaded for this map.
                    pFeatureCursor = pATSRouteFeatClass.Update(pFeatureACQF, false);
                    pFeat = pFeatureCursor.NextFeature();
                    int idxABBRIT = -1;
                    int idxTOT = -1;
                    if (pFeat != null)
                    {
                        // Field indices are read once from the first feature and reused for the
                        // rest of the cursor.
                        idxABBRIT = pFeat.Fields.FindField("AbbrIt");
                        idxTOT = pFeat.Fields.FindField("total_dist");
                    }
                    while (pFeat != null)
                    {
                        bool bufferWritten = false;
                        // The helper's result decides whether the feature is written back; a
                        // feature in neither queue is never written.
                        if (ChangedObjectIds.ContainsKey(pFeat.OID))
                            bufferWritten = bufferWritten || Utilities.NeedToStoreFeature(pFeat, ChangedObjectIds[pFeat.OID], "total_dist", idxTOT);

                        if (AbbrItChanges.Contains(pFeat.OID))
                            bufferWritten = bufferWritten || Utilities.NeedToStoreFeature(pFeat, 0, "AbbrIt", idxABBRIT);

                        if (bufferWritten)
                            pFCW.WriteFeature(pFeat);

                        if (pFeat != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeat);
                            pFeat = null;
                        }

                        pFeat = pFeatureCursor.NextFeature();
                    }
                    // Cleared so the next map's chains are walked afresh.
                    checkedKeys.Clear();
                    ATSRouteCount++;
                    if (!m_pTrackCancel.Continue())
                        CancelFlg = true;
                }

                // Runs after all maps are done or after a cancel.
                m_pStepProg.Hide();
                m_pTrackCancel.Reset();

                m_pDebugger.PrintDebug(Properties.Resources.IAeroProcessExecuteExit);

                WptKeysWithNavFlgOn = null;

                // Edits are saved only when no cancel was flagged; a cancel discards the edits of
                // every map.
                if (!CancelFlg)
                {
                    pEdSessH.StopEditing(true);
                    return aeroProcessExecuteResult.aeroProcessExecuteResultSuccess;
                }
                else
                {
                    pEdSessH.StopEditing(false);
                    System.Windows.Forms.MessageBox.Show(Properties.Resources.ProcessingCanceled);
                    return aeroProcessExecuteResult.aeroProcessExecuteResultCanceled;
                }
			}
			catch(Exception ex)
			{
				// pEdSessH is null when the failure came before the session was created.
				if (pEdSessH != null)
					pEdSessH.StopEditing(false);
				ExceptionHandler.HandleException(typeof(AeroATSTotalDis).Namespace, ex);
				return aeroProcessExecuteResult.aeroProcessExecuteResultFailed;
			}
			finally
			{
				// Releases whatever COM objects a cancel or an exception left open.
				if (pFeatureCursor != null)
				{
					Marshal.ReleaseComObject(pFeatureCursor);
					pFeatureCursor = null;
				}
				if (pFeat != null)
				{
					Marshal.ReleaseComObject(pFeat);
					pFeat = null;
				}
				if(pRow !=null)
				{
					Marshal.ReleaseComObject(pRow);
					pRow = null;
				}
				if (pQSCursor != null)
				{
					Marshal.ReleaseComObject(pQSCursor);
					pQSCursor = null;
				}
			}
		}

		/// <summary>
		/// Stores the instance list and the track cancel, and pulls the database, library,
		/// environment and workspace from AeroReferenceUtilities. Exceptions are reported and
		/// swallowed, leaving the fields that follow unset. The progressor is null when the track
		/// cancel's progressor is not a step progressor.
		/// </summary>
		public void Init(IPCatInstanceList pPCatInstanceList,  int lHWnd,  ITrackCancel pTrackCancel)
		{
			try
			{
				m_ipPCatInstanceList = pPCatInstanceList;
				
				m_pProductionDatabase = AeroReferenceUtilities.ProductionDatabase;

				if (m_pProductionDatabase != null)
				{
					m_pProductLibrary = AeroReferenceUtilities.ProductLibrary;
					m_pPCatEnvironment = AeroReferenceUtilities.PCatEnvironment;
				}

				m_pAeroWorkspace = m_pProductionDatabase.Workspace;
				m_pTrackCancel = pTrackCancel;
				
				m_pStepProg = pTrackCancel.Progressor as IStepProgressor;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(typeof(AeroATSTotalDis).Namespace, ex);
			}
		}

		/// <summary>
		/// Checks, in order, the workspace, the instance list, the PCat environment and the
		/// required ATS schema. The first failure shows a warning and returns InvalidSelection, and
		/// any exception also returns InvalidSelection.
		/// </summary>
		public aeroProcessValidateResult Validate()
		{
			try
			{
				if (m_pDebugger == null)
				{
					InitDebugger();
				}

                m_pDebugger.PrintDebug(Properties.Resources.IAeroProcessValidateEnter);

				if (Utilities.GetValueIsNull(m_pProductionDatabase.Workspace))
				{
					MessageBox.Show(Properties.Resources.NotvalidWorkSpace, Properties.Resources.ATSIdentCon, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return aeroProcessValidateResult.aeroProcessValidateInvalidSelection;
				}

				if (Utilities.GetValueIsNull(m_ipPCatInstanceList))
				{
					MessageBox.Show(Properties.Resources.CouldNotSetPCatInstanceList, Properties.Resources.WaypointNotes, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return aeroProcessValidateResult.aeroProcessValidateInvalidSelection;
				}

				if (Utilities.GetValueIsNull(m_pPCatEnvironment))
				{
					MessageBox.Show(Properties.Resources.NoValidPCat, Properties.Resources.WaypointNotes, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return aeroProcessValidateResult.aeroProcessValidateInvalidSelection;
				}

				if(!ATSDBUtils.CheckATSTotalDistance())
				{
					//"Missing Necessery Feature Class(es) and/or Field(s)."
					MessageBox.Show(Properties.Resources.MissingNecessaryFeatureClassesAndOrFields, Properties.Resources.WaypointNotes, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return aeroProcessValidateResult.aeroProcessValidateInvalidSelection;
				}

				m_pDebugger.PrintDebug(Properties.Resources.IAeroProcessValidateExit);
				return aeroProcessValidateResult.aeroProcessValidateSuccess;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(typeof(AeroATSTotalDis).Namespace, ex);
				return aeroProcessValidateResult.aeroProcessValidateInvalidSelection;
			}
		}
		#endregion

        #region Private Methods

        /// <summary>
        /// Retrieve just the Unique Key for each Waypoint where Nav Cruise Flag = 1 and Map ID = 'MASTER'
        /// </summary>
        /// <returns>List of Unique Waypoint ID's</returns>
        private List<string> GetWptKeysWithNavCoFlg()
		{
			// Builds the distinct client keys of the matching waypoints; after an exception it
			// reports it and returns null.
			List<string> lstWptKeysWithNavCoFlgOn = null;
			IFeatureClass pFeatureClass = null;
			IQueryFilter pQueryFilter = null;
			IFeatureCursor pSearchCursor = null;
			IFeature pFeature = null;

			try
			{
				int idxClientKey;
				string clientKey = String.Empty;

				lstWptKeysWithNavCoFlgOn = new List<string>();
				pQueryFilter = new QueryFilterClass();

				//Open the feature class WayPoints
				pFeatureClass = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "Waypoints");

				// The index is found once and read from each feature.
				idxClientKey = pFeatureClass.FindField("client_key");
				//Query waypoint features that have Nav Cruise Flag = 1 and MapID = 'MASTER'
                pQueryFilter.WhereClause = String.Format("{0} = 1 AND {1} = 'MASTER'", "nav_coflag", "MAPID");

				// A recycling cursor may reuse the feature object between NextFeature calls, so
				// each key is copied out as a string before stepping on.
				pSearchCursor = pFeatureClass.Search(pQueryFilter, true);

				pFeature = pSearchCursor.NextFeature();
				while( pFeature != null)
				{
					clientKey = Convert.ToString(pFeature.get_Value(idxClientKey));
					// Contains keeps the list free of duplicates, at the cost of a linear scan per
					// feature.
					if (!lstWptKeysWithNavCoFlgOn.Contains(clientKey))
						lstWptKeysWithNavCoFlgOn.Add(clientKey);
				
					#region Release com objects

					if (pFeature != null)
					{
						Marshal.ReleaseComObject(pFeature);
					}
					//Step to next Waypoint feature that has Nav Cruise Flag = 1 and MapID = 'MASTER'
					pFeature = pSearchCursor.NextFeature();	
					#endregion
				}

				return lstWptKeysWithNavCoFlgOn;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(typeof(AeroATSTotalDis).Namespace, ex);
				return null;
			}
			finally
			{
				if(pFeature != null)
				{
					Marshal.ReleaseComObject(pFeature);
					pFeature = null;
				}
				if(pSearchCursor != null)
				{
					Marshal.ReleaseComObject(pSearchCursor);
					pSearchCursor = null;
				}
				if (pQueryFilter != null)
				{
					Marshal.ReleaseComObject(pQueryFilter);
					pQueryFilter = null;
				}
				if(pFeatureClass != null)
				{
					Marshal.ReleaseComObject(pFeatureClass);
					pFeatureClass = null;
				}
			}
		}

		/// <summary>
		/// Creates the trace debugger, points it at this process's log file under the debug log
		/// path, switches it on and writes a blank-line and timestamp separator; failures are
		/// reported through the exception handler.
		/// </summary>
		private void InitDebugger()
		{
			try
			{
				m_pDebugger = new TraceDebuggerClass();
				m_pDebugger.SetDebugFile(AeroLogPaths.GetDebugLogPath() + Properties.Resources.AeroATSTotalDisLog);
				m_pDebugger.TurnOn();

				//Output a header to the debug file
				m_pDebugger.PrintDebug(Environment.NewLine + Environment.NewLine + DateTime.Now + Environment.NewLine + "=====================================================================");
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(typeof(AeroFFRsProcessing).Namespace, ex);
			}
		}
		#endregion
	}
}
