/*
 * Hides overlapping ATS route features on a chart by setting their ShowIt field to 0, and can turn
 * hidden routes back on by setting it to 1. Each hiding pass does the same three things. It reads
 * the map's route rows into ATSRouteHiderRow objects, which also compute ±2 degree bearing
 * windows. It then decides in memory which rows overlap a neighbour at a shared waypoint. Finally
 * it reopens an update cursor with the same filter and writes ShowIt 0 and LastUpdate to the
 * chosen rows. Hide2DegreeRoute and Hide2DegreeRNAVRoutes extend a caller-owned exclusion list in
 * place, so ids added by one call are skipped as source rows by a later call given the same list.
 * Errors go to ExceptionHandler and are not rethrown.
 */
namespace ESRI.Production.Aviation.WelreTo.ATSRouteHider
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.ArcGIS.esriSystem;
    using ESRI.ArcGIS.Framework;
    using ESRI.ArcGIS.Geometry;
    using ESRI.ArcGIS.Carto;
    using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
    using ESRI.Production.Engine;

    /// <summary>
    /// Registered for COM with a fixed class id; with ClassInterfaceType.None no class interface is
    /// generated for this type.
    /// </summary>
    [Guid("AC823BAE-D9F7-4E93-9C5C-1ACE0C380AD7")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class modUtilities
    {
        /// <summary>
        ///  Method Name: Hide2DegreeRoute
        /// </summary>
        public static void Hide2DegreeRoute(IFeatureClass pATSRoutesFC, IFeatureClass pWaypointsFClass, string mapID, IMap  pMap, List<int> m_pExclusionList, ITrackCancel pTrackCancel = null, ISelectionSet pSelectionSet = null)
        {
            // Hides overlapping non-RNAV routes of one map: rows of subtypes 7, 8 and 9 never act
            // as source rows. For each visible source row not yet excluded, it compares neighbours
            // that share its start waypoint, and picks one row of each overlapping pair to hide by
            // subtype and length. Chosen ids go to RouteListForGDB, which is written back to the
            // route class, and to RouteListForExcusion, which drives hiding of linked waypoint
            // features.
            IFeature pFeature = null;
            IFeature pATSFeature = null;
            IStepProgressor pStepProgessor = null;
            IProgressDialog2 pProgressDialog2 = null;
            ILayer pLayer = null;
            IActiveView pActiveView = null;
            IQueryFilter pQueryFilter = null;
            IFeature pRowFeature = null;
            IFeature pTargetRow = null;
            IFeatureCursor pATSRouteRows = null;
            IFeatureCursor pUpdateCursor = null;
            IFeature pWaypointsFeature = null;
            String sWPT1Key = String.Empty;
            String sWPT2Key = String.Empty;
            bool bContinue = true;

            try
            {
                // Progress is shown only when a tracker is passed. MaxRange is the whole class
                // count (null filter) or the selection count. Step is called once per source row
                // that is processed.
                if (pTrackCancel != null)
                {
                    pTrackCancel.Reset();
                    pStepProgessor = pTrackCancel.Progressor as IStepProgressor;

                    if (pSelectionSet == null)
                        pStepProgessor.MaxRange = pATSRoutesFC.FeatureCount(null);
                    else
                        pStepProgessor.MaxRange = pSelectionSet.Count;

                    pStepProgessor.MinRange = 1;
                    pStepProgessor.StepValue = 1;
                    pStepProgessor.Message = "Hiding overlapping ATS Routes based on priority...";

                    pProgressDialog2 = pStepProgessor as IProgressDialog2;
                    // The dialog shows no cancel button, although Continue is still polled after
                    // each source row.
                    pProgressDialog2.CancelEnabled = false;
                    pProgressDialog2.ShowDialog();
                }

                // The cast runs before any data is read, so a map that is not an IActiveView fails
                // here into the catch, and nothing is written.
                pActiveView = (IActiveView)pMap;

                string[] strDicFields = new string[] { "wpt1_key", "wpt2_key", "client_key", "ident_concat", "freq_class", "ChartType", "fc_subtype", "ShowIt", "wpt1_brg", "LastUpdate" };
                // ATSRouteHiderRow indexes this dictionary by these exact key strings. If a key it
                // reads is absent, indexing throws KeyNotFoundException.
                Dictionary<string, int> dic = SummaryTableUtilities.GetFieldIndices(pATSRoutesFC.Fields, strDicFields, true);

                pQueryFilter = new QueryFilterClass();
                pQueryFilter.SubFields = "*";
                // The map id has its quotes doubled before it goes into the where clause. The same
                // filter object is reused for the update cursor below, so the write pass visits
                // exactly the rows read here.
                pQueryFilter.WhereClause = string.Format("{0} = '{1}'", "MAPID", EscapeSqlValue(mapID));

                // Non-recycling cursor. Each feature is its own object, wrapped into an
                // ATSRouteHiderRow and then released before the next fetch.
                pATSRouteRows = pATSRoutesFC.Search(pQueryFilter, false);
                pFeature = pATSRouteRows.NextFeature();
                List<ATSRouteHiderRow> FilteredRows = new List<ATSRouteHiderRow>();
                while (pFeature != null)
                {
                    ATSRouteHiderRow currentRow = new ATSRouteHiderRow(pFeature, dic);
                    // -99999 is the constructor's marker for a row lacking a waypoint key, a
                    // numeric bearing or a shape; such rows take no part in any comparison.
                    if (currentRow.Row_Id != -99999)
                        FilteredRows.Add(currentRow);

                    if (pFeature != null) { Marshal.ReleaseComObject(pFeature); pFeature = null; }
                    pFeature = pATSRouteRows.NextFeature();
                }
                FilteredRows.Sort();

                if (pATSRouteRows != null) { Marshal.ReleaseComObject(pATSRouteRows); pATSRouteRows = null; }

                List<int> RouteListForGDB = new List<int>();
                List<int> RouteListForExcusion = new List<int>();

                // Materialised once with ToList. Later changes to Show_It do not remove rows from
                // this list; only the exclusion-list check below stops a hidden row from acting as
                // a source.
                var SubTypeList = FilteredRows.Where(oATSRouteRow => oATSRouteRow.FC_Subtype != 7 && oATSRouteRow.FC_Subtype != 8 && oATSRouteRow.FC_Subtype != 9 && oATSRouteRow.Show_It == aeroShowIt.Yes).ToList();


                foreach (var pRouteRow in SubTypeList)
                {
                    // Rows already excluded, here or by an earlier call sharing the list, are
                    // skipped entirely and do not advance the progressor.
                    if (!m_pExclusionList.Contains(pRouteRow.Row_Id))
                    {
                        sWPT1Key = pRouteRow.WPT1Key;
                        sWPT2Key = pRouteRow.WPT2Key;

                        // Candidates start or end at this row's start waypoint. The match here is
                        // exact and case-sensitive, while the branch tests below trim and ignore
                        // case. A candidate therefore has to pass both tests.
                        var FilteredList = SubTypeList.Where(oATSRow => oATSRow.WPT1Key == pRouteRow.WPT1Key || oATSRow.WPT2Key == pRouteRow.WPT1Key).ToList();
                        foreach (var pRow in FilteredList)
                        {
                            // Skips the source row itself. GetValueIsNull also guards the bearing
                            // and key, although the constructor already filtered rows missing
                            // them.
                            if (pRow.Row_Id != pRouteRow.Row_Id && Utilities.GetValueIsNull(pRow.WPT1Brg) == false && Utilities.GetValueIsNull(pRow.WPT1Key) == false)
                            {
                                // Case 1: the candidate leaves from the same start waypoint, so
                                // the two segments overlap only if their bearings agree.
                                if (pRow.WPT1Key.ToUpper().Trim() == sWPT1Key.ToUpper().Trim())
                                {
                                    // Window from the constructor. For a source bearing of 90 the
                                    // range is 88 to 92, so a candidate at 91.5 overlaps and one
                                    // at 93 does not.
                                    if (Convert.ToDouble(pRow.WPT1Brg) >= pRouteRow.dblLowRange1 && Convert.ToDouble(pRow.WPT1Brg) <= pRouteRow.dblHighRange1)
                                    {
                                        // Source is a route or track. A vector candidate wins
                                        // outright; otherwise the candidate is hidden only if it
                                        // is at least as long.
                                        if (Convert.ToInt32(pRouteRow.FC_Subtype) == 0 || Convert.ToInt32(pRouteRow.FC_Subtype) == 5) //route or tracks
                                        {
                                            if (Convert.ToInt32(pRow.FC_Subtype) == 1 || Convert.ToInt32(pRow.FC_Subtype) == 6) //vectors, and vectors track
                                            {
                                                if (!m_pExclusionList.Contains(pRouteRow.Row_Id))
                                                {
                                                    // The source row itself is hidden. Its in-memory
                                                    // Show_It is also set to No so later lookups see the
                                                    // change.
                                                    m_pExclusionList.Add(pRouteRow.Row_Id);
                                                    pRouteRow.Show_It = aeroShowIt.No;
                                                    RouteListForGDB.Add(pRouteRow.Row_Id);

                                                    // Rows of subtype 7 or 8 sharing the hidden row's
                                                    // Client_Key are searched in FilteredRows, not
                                                    // SubTypeList. They are hidden in the same pass but
                                                    // are not added to the exclusion or waypoint lists.
                                                    var oFilteredList = FilteredRows.Where(oATSRow => (oATSRow.FC_Subtype == 8 || oATSRow.FC_Subtype == 7) && oATSRow.Client_Key == pRouteRow.Client_Key).ToList();
                                                    foreach (var oRow in oFilteredList)
                                                    {
                                                        oRow.Show_It = aeroShowIt.No;
                                                        RouteListForGDB.Add(oRow.Row_Id);
                                                    }
                                                    // Only the main hidden row's id is recorded here.
                                                    // The waypoint pass below hides waypoints whose
                                                    // ATS_OID is in this list.
                                                    RouteListForExcusion.Add(pRouteRow.Row_Id);
                                                }
                                            }
                                            else
                                            {
                                                // Equal lengths count as a hit, so on a tie the
                                                // candidate is hidden and the source stays.
                                                if (pRow.Length >= pRouteRow.Length)
                                                {
                                                    if (!m_pExclusionList.Contains(pRow.Row_Id))
                                                    {
                                                        m_pExclusionList.Add(pRow.Row_Id);
                                                        RouteListForGDB.Add(pRow.Row_Id);

                                                        var oFilteredList = FilteredRows.Where(oATSRow => (oATSRow.FC_Subtype == 8 || oATSRow.FC_Subtype == 7) && oATSRow.Client_Key == pRow.Client_Key).ToList();
                                                        foreach (var oRow in oFilteredList)
                                                        {
                                                            oRow.Show_It = aeroShowIt.No;
                                                            RouteListForGDB.Add(oRow.Row_Id);
                                                        }
                                                        RouteListForExcusion.Add(pRow.Row_Id);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Source is neither a route/track nor a vector type
                                            // here, or is a vector. A route or track candidate is
                                            // hidden regardless of length.
                                            if (Convert.ToInt32(pRow.FC_Subtype) == 0 || Convert.ToInt32(pRow.FC_Subtype) == 5) //route or tracks
                                            {
                                                if (!m_pExclusionList.Contains(pRow.Row_Id))
                                                {
                                                    m_pExclusionList.Add(pRow.Row_Id);
                                                    RouteListForGDB.Add(pRow.Row_Id);

                                                    var oFilteredList = FilteredRows.Where(oATSRow => (oATSRow.FC_Subtype == 8 || oATSRow.FC_Subtype == 7) && oATSRow.Client_Key == pRow.Client_Key).ToList();
                                                    foreach (var oRow in oFilteredList)
                                                    {
                                                        oRow.Show_It = aeroShowIt.No;
                                                        RouteListForGDB.Add(oRow.Row_Id);
                                                    }
                                                    RouteListForExcusion.Add(pRow.Row_Id);
                                                }
                                            }
                                            else
                                            {
                                                // Same tie rule: a candidate of equal or greater
                                                // length is the one hidden.
                                                if (pRow.Length >= pRouteRow.Length)
                                                {
                                                    if (!m_pExclusionList.Contains(pRow.Row_Id))
                                                    {
                                                        m_pExclusionList.Add(pRow.Row_Id);
                                                        RouteListForGDB.Add(pRow.Row_Id);

                                                        var oFilteredList = FilteredRows.Where(oATSRow => (oATSRow.FC_Subtype == 8 || oATSRow.FC_Subtype == 7) && oATSRow.Client_Key == pRow.Client_Key).ToList();
                                                        foreach (var oRow in oFilteredList)
                                                        {
                                                            oRow.Show_It = aeroShowIt.No;
                                                            RouteListForGDB.Add(oRow.Row_Id);
                                                        }
                                                        RouteListForExcusion.Add(pRow.Row_Id);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (pRow.WPT1Key.ToUpper().Trim() == sWPT2Key.ToUpper().Trim())
                                {
                                    // Case 2: the candidate starts where the source ends. Since it
                                    // was selected by the source's start key, it runs back over
                                    // the same pair of waypoints, so no bearing check is made. A
                                    // vector source hides the candidate, a vector candidate hides
                                    // the source, and otherwise the candidate is hidden.
                                    if (Convert.ToInt32(pRouteRow.FC_Subtype) == 1 || Convert.ToInt32(pRouteRow.FC_Subtype) == 6) //vectors, and vectors track
                                    {
                                        if (!m_pExclusionList.Contains(pRow.Row_Id))
                                        {
                                            m_pExclusionList.Add(pRow.Row_Id);
                                            RouteListForGDB.Add(pRow.Row_Id);

                                            var oFilteredList = FilteredRows.Where(oATSRow => (oATSRow.FC_Subtype == 8 || oATSRow.FC_Subtype == 7) && oATSRow.Client_Key == pRow.Client_Key).ToList();
                                            foreach (var oRow in oFilteredList)
                                            {
                                                oRow.Show_It = aeroShowIt.No;
                                                RouteListForGDB.Add(oRow.Row_Id);
                                            }
                                            RouteListForExcusion.Add(pRow.Row_Id);
                                        }
                                    }
                                    else if (Convert.ToInt32(pRow.FC_Subtype) == 1 || Convert.ToInt32(pRow.FC_Subtype) == 6) //vectors, and vectors track
                                    {
                                        if (!m_pExclusionList.Contains(pRouteRow.Row_Id))
                                        {
                                            m_pExclusionList.Add(pRouteRow.Row_Id);
                                            pRouteRow.Show_It = aeroShowIt.No;
                                            RouteListForGDB.Add(pRouteRow.Row_Id);

                                            var oFilteredList = FilteredRows.Where(oATSRow => (oATSRow.FC_Subtype == 8 || oATSRow.FC_Subtype == 7) && oATSRow.Client_Key == pRouteRow.Client_Key).ToList();
                                            foreach (var oRow in oFilteredList)
                                            {
                                                oRow.Show_It = aeroShowIt.No;
                                                RouteListForGDB.Add(oRow.Row_Id);
                                            }
                                            RouteListForExcusion.Add(pRouteRow.Row_Id);
                                        }
                                    }
                                    else
                                    {
                                        if (!m_pExclusionList.Contains(pRow.Row_Id))
                                        {
                                            m_pExclusionList.Add(pRow.Row_Id);
                                            RouteListForGDB.Add(pRow.Row_Id);

                                            var oFilteredList = FilteredRows.Where(oATSRow => (oATSRow.FC_Subtype == 8 || oATSRow.FC_Subtype == 7) && oATSRow.Client_Key == pRow.Client_Key).ToList();
                                            foreach (var oRow in oFilteredList)
                                            {
                                                oRow.Show_It = aeroShowIt.No;
                                                RouteListForGDB.Add(oRow.Row_Id);
                                            }
                                            RouteListForExcusion.Add(pRow.Row_Id);
                                        }
                                    }
                                }
                                else
                                {
                                    // Case 3: the candidate ends at the source's start but starts
                                    // elsewhere. It is tested against the reciprocal window, for
                                    // example 268 to 272 for a source bearing of 90.
                                    if (Convert.ToDouble(pRow.WPT1Brg) >= pRouteRow.dblLowRange2 && Convert.ToDouble(pRow.WPT1Brg) <= pRouteRow.dblHighRange2)
                                    {
                                        if (Convert.ToInt32(pRouteRow.FC_Subtype) == 1 || Convert.ToInt32(pRouteRow.FC_Subtype) == 6) //vectors, and vectors track
                                        {
                                            if (Convert.ToInt32(pRow.FC_Subtype) == 0 || Convert.ToInt32(pRow.FC_Subtype) == 5) //route or tracks
                                            {
                                                // In this case ids only enter the exclusion list.
                                                // They are not added to RouteListForGDB, so their
                                                // stored ShowIt is not changed by this call; they
                                                // are only skipped as later source rows.
                                                if (!m_pExclusionList.Contains(pRow.Row_Id))
                                                    m_pExclusionList.Add(pRow.Row_Id);
                                            }
                                            else
                                            {
                                                if (pRow.Length >= pRouteRow.Length)
                                                {
                                                    if (!m_pExclusionList.Contains(pRow.Row_Id))
                                                        m_pExclusionList.Add(pRow.Row_Id);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (Convert.ToInt32(pRow.FC_Subtype) == 1 || Convert.ToInt32(pRow.FC_Subtype) == 6) //vectors, and vectors track
                                            {
                                                if (!m_pExclusionList.Contains(pRouteRow.Row_Id))
                                                    m_pExclusionList.Add(pRouteRow.Row_Id);
                                            }
                                            else
                                            {
                                                if (pRow.Length >= pRouteRow.Length)
                                                {
                                                    if (!m_pExclusionList.Contains(pRow.Row_Id))
                                                        m_pExclusionList.Add(pRow.Row_Id);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Progress and the continue check run once per processed source row. A
                        // false Continue breaks the loop, but the rows chosen so far are still
                        // written below.
                        if (pTrackCancel != null)
                        {
                            bContinue = pTrackCancel.Continue();
                            pStepProgessor.Step();
                        }

                        if (!bContinue)
                            break;
                    }

                }

                // Both lists may hold duplicate ids, because a companion row can be added once for
                // each route that hides it. Contains and the write pass tolerate this.
                RouteListForGDB.Sort();
                RouteListForExcusion.Sort();

                // The update cursor uses the MAPID filter again. Each row is rebuilt only to
                // obtain its Row_Id; rows marked -99999 never match the list.
                pUpdateCursor = pATSRoutesFC.Update(pQueryFilter, false);
                pTargetRow = pUpdateCursor.NextFeature();
                while (pTargetRow != null)
                {
                    ATSRouteHiderRow oTargetRow = new ATSRouteHiderRow(pTargetRow, dic);
                    if (RouteListForGDB.Contains(oTargetRow.Row_Id))
                    {
                        // The value 0 is written directly with no comparison, so a row already at
                        // 0 is still stored and its LastUpdate stamp moves.
                        pTargetRow.set_Value(dic["ShowIt"], 0);
                        pTargetRow.set_Value(dic["LastUpdate"], DateTime.Now);
                        pTargetRow.Store();
                    }

                    if (pTargetRow != null) { Marshal.ReleaseComObject(pTargetRow); pTargetRow = null; }
                    pTargetRow = pUpdateCursor.NextFeature();
                }

                if (pUpdateCursor != null) { Marshal.ReleaseComObject(pUpdateCursor); pUpdateCursor = null; }

                // Waypoint pass: features of subtype 3 on the same map are hidden when their
                // ATS_OID names a route recorded in RouteListForExcusion.
                pQueryFilter = new QueryFilterClass();
                pQueryFilter.WhereClause = string.Format("{0} = 3 AND {1} = '{2}'", "fc_subtype", "MAPID", EscapeSqlValue(mapID));
                pQueryFilter.SubFields = "ShowIt,ATS_OID,LastUpdate";
                pUpdateCursor = pWaypointsFClass.Update(pQueryFilter, false);
                pWaypointsFeature = pUpdateCursor.NextFeature();

                // The indices are read from the first returned feature and stay -1 when the cursor
                // is empty, in which case the loop below does not run.
                int iShowItIndx = -1;
                int iSummOIDIndx = -1;
                int iLastUpdateIndx = -1;

                if (pWaypointsFeature != null)
                {
                    iShowItIndx = pWaypointsFeature.Fields.FindField("ShowIt");
                    iSummOIDIndx = pWaypointsFeature.Fields.FindField("ATS_OID");
                    iLastUpdateIndx = pWaypointsFeature.Fields.FindField("LastUpdate");
                }
                while (pWaypointsFeature != null)
                {
                    int iRowIdx = Convert.ToInt32(pWaypointsFeature.get_Value(iSummOIDIndx));
                    if (RouteListForExcusion.Contains(iRowIdx))
                    {
                        // A null ShowIt reads as -1. It is therefore treated as visible and set to
                        // 0, while a row already at 0 is left untouched with no new stamp.
                        int iCurrntVal = SummaryTableUtilities.GetValue<int>(pWaypointsFeature, iShowItIndx, -1);
                        if (iCurrntVal != 0)
                        {
                            pWaypointsFeature.set_Value(iShowItIndx, 0);
                            pWaypointsFeature.set_Value(iLastUpdateIndx, DateTime.Now);
                            pWaypointsFeature.Store();
                        }
                    }
                    if (pWaypointsFeature != null) { Marshal.ReleaseComObject(pWaypointsFeature); pWaypointsFeature = null; }
                    pWaypointsFeature = pUpdateCursor.NextFeature();
                }

                // Redraws only the geo-selection phase of the active view after all edits are
                // stored.
                pActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeoSelection, null, null);
            }
            catch (Exception ex)
            {
                // Any failure ends the pass here without rethrowing. Stores already made remain in
                // the data, and the finally block releases the COM objects still held.
                ExceptionHandler.HandleException(typeof(modUtilities).Namespace, ex);
            }
            finally
            {
                // Each COM reference still held is released explicitly instead of waiting for
                // garbage collection, which keeps cursors from holding resources.
                if (pRowFeature != null) { Marshal.ReleaseComObject(pRowFeature); pRowFeature = null; }
                if (pWaypointsFeature != null) { Marshal.ReleaseComObject(pWaypointsFeature); pWaypointsFeature = null; }
                if (pFeature != null) { Marshal.ReleaseComObject(pFeature); pFeature = null; }
                if (pUpdateCursor != null) { Marshal.ReleaseComObject(pUpdateCursor); pUpdateCursor = null; }
                if (pATSRouteRows != null) { Marshal.ReleaseComObject(pATSRouteRows); pATSRouteRows = null; }
                if (pTargetRow != null) { Marshal.ReleaseComObject(pTargetRow); pTargetRow = null; }
                if (pATSFeature != null) { Marshal.ReleaseComObject(pATSFeature); pATSFeature = null; }
            }
        }
        #region GetLayer&setHidden,setVisible
        /// <summary>
        /// Function Name: GetLayer
        /// </summary>
        public static IFeatureLayer GetLayer(string sLayerName, IMap pMap)
        {
            // Returns the first feature layer, in map order, whose name contains sLayerName
            // regardless of case. Only the map's own layer indexes are checked, and layers that
            // are not feature layers are passed over.
            IFeatureLayer pFtrLayer = null;
            int j = 0;
            try
            {
                for (j = 0; j <= pMap.LayerCount - 1; j++)
                {
                    if (pMap.get_Layer(j) is IFeatureLayer)
                    {
                        pFtrLayer = (IFeatureLayer)pMap.get_Layer(j);
                        // Substring match: "ats" matches a layer named "ATS Routes" and also any
                        // other layer whose name contains those letters, so the first one wins.
                        if (pFtrLayer.Name.ToUpper().Contains(sLayerName.ToUpper()))
                            return pFtrLayer;
                    }
                }

            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(modUtilities).Namespace, e);
            }

            // Reached when nothing matches or an exception was handled; callers get null in both
            // cases.
            return null;
        }
        /// <summary>
        /// Function Name: setVisible
        /// </summary>

        public static void setVisible(IFeatureClass pATSRoutesFC, string mapID, ITrackCancel pTrackCancel = null, ISelectionSet pSelectionSet = null)
        {            
            try
            {
                // Makes hidden routes of one map visible again by setting ShowIt to 1. Rows with
                // special_exclusion set to a nonzero value are left hidden.
                IStepProgressor pStepProgessor = null;
                IProgressDialog2 pProgressDialog2 = null;
                ICursor pCursor = null;
                IRow pRow = null;
                IQueryFilter pQueryFilter = null;
                int intFieldIndex = 0;
                Boolean bContinue = true;

                // Progress is set up as in the hiding passes: range from the class or selection
                // count, and cancel disabled in the dialog.
                if (pTrackCancel != null)
                {
                    pTrackCancel.Reset();
                    pStepProgessor = pTrackCancel.Progressor as IStepProgressor;

                    if (pSelectionSet == null)
                        pStepProgessor.MaxRange = pATSRoutesFC.FeatureCount(null);
                    else
                        pStepProgessor.MaxRange = pSelectionSet.Count;

                    pStepProgessor.MinRange = 1;
                    pStepProgessor.StepValue = 1;
                    pStepProgessor.Message = "Set invisible routes to visible...";

                    pProgressDialog2 = pStepProgessor as IProgressDialog2;
                    pProgressDialog2.CancelEnabled = false;
                    pProgressDialog2.ShowDialog();
                }

                // ShowIt's index is looked up once and passed to StoreFeature, so that method
                // skips its own lookup by name for each row.
                intFieldIndex = pATSRoutesFC.Fields.FindField("ShowIt");
                pQueryFilter = new QueryFilterClass();
                pQueryFilter.SubFields = "*";
                // Rows with special_exclusion NULL or 0 are both treated as not excluded; only
                // rows currently at 0 are fetched.
                pQueryFilter.WhereClause = "(special_exclusion IS NULL or special_exclusion = 0) and SHOWIT = 0 AND MAPID = '" + EscapeSqlValue(mapID) + "'";

                pCursor = pATSRoutesFC.Search(pQueryFilter, false) as ICursor;
                pRow = pCursor.NextRow();

                // The loop ends when the cursor is exhausted or when Continue returns false after
                // a step.
                while (pRow != null && bContinue)
                {
                    // StoreFeature writes only when the stored value differs from 1 and stamps
                    // LastUpdate when it does.
                    StoreFeature(pRow as IFeature, 1, "ShowIt", intFieldIndex);

                    pRow = pCursor.NextRow();

                    if (pTrackCancel != null)
                    {
                        bContinue = pTrackCancel.Continue();
                        pStepProgessor.Step();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are handed to ExceptionHandler. Rows already stored before the failure
                // stay visible.
                ExceptionHandler.HandleException(typeof(modUtilities).Namespace, ex);
            }
        }
        #endregion

        #region RNAV Routes
        /// <summary>
        /// Function Name: HideRNAVRoutes
        /// </summary>
        public static void HideRNAVRoutes(IFeatureClass pATSRoutesFC, string mapID, ITrackCancel pTrackCancel = null, ISelectionSet pSelectionSet = null)
        {
            // Hides duplicate RNAV segments of one map. Each subtype 9 row is hidden when another
            // visible row, other than subtype 7 or 8, runs between the same two waypoint keys.
            // Only currently visible rows (ShowIt = 1) are read, and the exclusion list used by
            // the other passes is not consulted.
            IStepProgressor pStepProgessor = null;
            IProgressDialog2 pProgressDialog2 = null;
            IQueryFilter pQueryFilter = null;
            ICursor pCursor = null;
            IRow pRow = null;
            IFeature pFeature = null;
            IFeatureCursor pUpdateCursor = null;
            string strWpt1Key = string.Empty;
            string strWpt2Key = string.Empty;
            try
            {
                // Unlike the other passes, this dialog enables its cancel button, and Continue is
                // never polled in the loop below.
                if (pTrackCancel != null)
                {
                    pTrackCancel.Reset();
                    pStepProgessor = pTrackCancel.Progressor as IStepProgressor;

                    if (pSelectionSet == null)
                        pStepProgessor.MaxRange = pATSRoutesFC.FeatureCount(null);
                    else
                        pStepProgessor.MaxRange = pSelectionSet.Count;

                    pStepProgessor.MinRange = 1;
                    pStepProgessor.StepValue = 1;
                    pStepProgessor.Message = "Hiding overlapping  ATS RNAVRoutes based on priority...";

                    pProgressDialog2 = pStepProgessor as IProgressDialog2;
                    pProgressDialog2.CancelEnabled = true;
                    pProgressDialog2.ShowDialog();
                }

                string[] strDicFields = new string[] { "wpt1_key", "wpt2_key", "client_key", "ident_concat", "freq_class", "ChartType", "fc_subtype", "ShowIt", "wpt1_brg", "LastUpdate" };
                Dictionary<string, int> dic = SummaryTableUtilities.GetFieldIndices(pATSRoutesFC.Fields, strDicFields, true);

                pQueryFilter = new QueryFilterClass();
                pQueryFilter.SubFields = "*";
                // Limited to rows already visible, so the update cursor that reuses this filter
                // never revisits rows stored as 0.
                pQueryFilter.WhereClause = string.Format("{0} = '{1}' AND {2} = 1", "MAPID", EscapeSqlValue(mapID), "ShowIt");

                pCursor = pATSRoutesFC.Search(pQueryFilter, false) as ICursor;
                pRow = pCursor.NextRow();
                List<ATSRouteHiderRow> FilteredRows = new List<ATSRouteHiderRow>();
                while (pRow != null)
                {
                    ATSRouteHiderRow currentRow = new ATSRouteHiderRow(pRow, dic);
                    if (currentRow.Row_Id != -99999)
                        FilteredRows.Add(currentRow);
                    if (pRow != null) { Marshal.ReleaseComObject(pRow); pRow = null; }
                    pRow = pCursor.NextRow();
                }
                FilteredRows.Sort();

                if (pCursor != null) { Marshal.ReleaseComObject(pCursor); pCursor = null; }

                List<int> RouteListForGDB = new List<int>();
                // Only subtype 9 rows are source rows, but the duplicate search below looks at all
                // read rows except 7 and 8.
                var SubTypeList = FilteredRows.Where(oATSRouteRow => oATSRouteRow.FC_Subtype == 9).ToList();
                foreach (var pRouteRow in SubTypeList)
                {
                    // RouteListForGDB serves as the set of rows already hidden, so a row already
                    // chosen is not examined again.
                    if (!RouteListForGDB.Contains(pRouteRow.Row_Id))
                    {
                        strWpt1Key = pRouteRow.WPT1Key;
                        strWpt2Key = pRouteRow.WPT2Key;

                        // Keys must match exactly, with case and spaces significant, in the same
                        // direction. A segment between the same waypoints but reversed does not
                        // count as a duplicate here.
                        var FilteredList = FilteredRows.Where(oATSRouteRow => oATSRouteRow.FC_Subtype != 7 && oATSRouteRow.FC_Subtype != 8 && oATSRouteRow.Show_It == aeroShowIt.Yes && oATSRouteRow.WPT1Key == strWpt1Key && oATSRouteRow.WPT2Key == strWpt2Key).ToList();
                        // The source row is itself in the list, so a count above one means at
                        // least one other match. Example: A and B are subtype 9 rows with
                        // identical keys. A, met first, is hidden. When B's turn comes, A's
                        // Show_It is now No, so the list holds only B, and B stays visible.
                        if (FilteredList.Count > 1) // if similar RNAV duo
                        {
                            foreach (var oSimilarRow in FilteredList)
                            {
                                if (oSimilarRow != null && oSimilarRow.Row_Id != pRouteRow.Row_Id)
                                {
                                    // The id is added once for each other match, which can repeat
                                    // it; only membership matters in the write pass.
                                    pRouteRow.Show_It = aeroShowIt.No;
                                    RouteListForGDB.Add(pRouteRow.Row_Id);
                                }
                            }
                        }
                        // The progressor advances only for source rows that were examined, not for
                        // those skipped as already hidden.
                        if (pTrackCancel != null)
                            pStepProgessor.Step();
                    }
                }

                RouteListForGDB.Sort();

                pUpdateCursor = pATSRoutesFC.Update(pQueryFilter, false);
                pFeature = pUpdateCursor.NextFeature();
                while (pFeature != null)
                {
                    // The rebuilt row reads ShowIt from the database, so this check looks at the
                    // stored value, not at the in-memory No set above.
                    ATSRouteHiderRow pTargetRow = new ATSRouteHiderRow(pFeature, dic);
                    if (RouteListForGDB.Contains(pTargetRow.Row_Id))
                    {
                        if (pTargetRow.Show_It != aeroShowIt.No)
                        {
                            pFeature.set_Value(dic["ShowIt"], 0);
                            pFeature.set_Value(dic["LastUpdate"], DateTime.Now);
                            pFeature.Store();
                        }
                    }
                    if (pFeature != null) { Marshal.ReleaseComObject(pFeature); pFeature = null; }
                    pFeature = pUpdateCursor.NextFeature();
                }
                
            }
            catch (Exception ex)
            {
                // Errors end the pass without rethrowing. Rows stored before the failure keep
                // ShowIt 0.
                ExceptionHandler.HandleException(typeof(modUtilities).Namespace, ex);
            }
            finally
            {
                // Releases whichever cursor or row was live when the method returned or failed.
                if (pFeature != null) { Marshal.ReleaseComObject(pFeature); pFeature = null; }
                if (pUpdateCursor != null) { Marshal.ReleaseComObject(pUpdateCursor); pUpdateCursor = null; }
                if (pCursor != null) { Marshal.ReleaseComObject(pCursor); pCursor = null; }
                if (pRow != null) { Marshal.ReleaseComObject(pRow); pRow = null; }
            }
        }
        /// <summary>
        /// Function Name: Hide2DegreeRNAVRoutes
        /// </summary>
        public static void Hide2DegreeRNAVRoutes(IFeatureClass pATSRoutesFC, string mapID, IMap  pMap, List<int> m_pExclusionList, ITrackCancel pTrackCancel = null, ISelectionSet pSelectionSet = null)
        {            
            // Hides a subtype 9 RNAV row when another visible row, other than subtype 7 or 8,
            // overlaps it at a shared waypoint. The test uses the ±2 degree bearing windows and
            // lengths. Only the RNAV source row is ever hidden, never the neighbour, and ids go
            // into the shared exclusion list passed by the caller.
            IActiveView pActiveView = null;
            IStepProgressor pStepProgessor = null;
            IProgressDialog2 pProgressDialog2 = null;
            ILayer pLayer = null;
            IQueryFilter pQueryFilter = null;
            ICursor pCursor = null;
            IRow pRow = null;
            IFeatureCursor pUpdateCursor = null;
            IFeature pFeature = null;
            string WPT1_KEY = string.Empty;
            string WPT2_KEY = string.Empty;
            try
            {
                if (pTrackCancel != null)
                {
                    pTrackCancel.Reset();
                    pStepProgessor = pTrackCancel.Progressor as IStepProgressor;

                    if (pSelectionSet == null)
                        pStepProgessor.MaxRange = pATSRoutesFC.FeatureCount(null);
                    else
                        pStepProgessor.MaxRange = pSelectionSet.Count;

                    pStepProgessor.MinRange = 1;
                    pStepProgessor.StepValue = 1;
                    pStepProgessor.Message = "Hiding overlapping 2 degree ATS RNAVRoutes based on priority...";

                    pProgressDialog2 = pStepProgessor as IProgressDialog2;
                    pProgressDialog2.CancelEnabled = false;
                    pProgressDialog2.ShowDialog();
                }

                // The map must be usable as an IActiveView for the refresh at the end; the cast is
                // done before any data is read.
                pActiveView = (IActiveView)pMap;

                string[] strDicFields = new string[] { "wpt1_key", "wpt2_key", "client_key", "ident_concat", "freq_class", "ChartType", "fc_subtype", "ShowIt", "wpt1_brg", "LastUpdate" };
                Dictionary<string, int> dic = SummaryTableUtilities.GetFieldIndices(pATSRoutesFC.Fields, strDicFields, true);

                pQueryFilter = new QueryFilterClass();
                pQueryFilter.SubFields = "*";
                // Only visible rows are read, and the update cursor reuses this filter, so rows
                // stored as 0 are neither compared nor rewritten.
                pQueryFilter.WhereClause = string.Format("{0} = '{1}' AND {2} = 1", "MAPID", EscapeSqlValue(mapID), "ShowIt");

                pCursor = pATSRoutesFC.Search(pQueryFilter, false) as ICursor;
                pRow = pCursor.NextRow();
                List<ATSRouteHiderRow> FilteredRows = new List<ATSRouteHiderRow>();
                while (pRow != null)
                {
                    ATSRouteHiderRow oFilteredRow = new ATSRouteHiderRow(pRow, dic);
                    if (oFilteredRow.Row_Id != -99999)
                        FilteredRows.Add(oFilteredRow);
                    if (pRow != null) { Marshal.ReleaseComObject(pRow); pRow = null; }
                    pRow = pCursor.NextRow();
                }
                FilteredRows.Sort();

                if (pCursor != null) { Marshal.ReleaseComObject(pCursor); pCursor = null; }

                List<int> RouteListForGDB = new List<int>();
                
                // Source rows are subtype 9 only. Rows already in the caller's exclusion list, for
                // example from Hide2DegreeRoute, are skipped.
                var SubTypeList = FilteredRows.Where(oATSRouteRow => oATSRouteRow.FC_Subtype == 9).ToList();
                foreach (var pRouteRow in SubTypeList)
                {
                    if (!m_pExclusionList.Contains(pRouteRow.Row_Id))
                    {
                        WPT1_KEY = pRouteRow.WPT1Key;
                        WPT2_KEY = pRouteRow.WPT2Key;

                        // Neighbours start at the source's start, end at the source's start, or
                        // end at the source's end. The exact match here is followed by trimmed,
                        // case-insensitive tests below.
                        var FilteredList = FilteredRows.Where(oATSRouteRow => oATSRouteRow.FC_Subtype != 7 && oATSRouteRow.FC_Subtype != 8 && oATSRouteRow.Show_It == aeroShowIt.Yes && (oATSRouteRow.WPT1Key == WPT1_KEY || oATSRouteRow.WPT2Key == WPT1_KEY || oATSRouteRow.WPT2Key == WPT2_KEY)).ToList();
                        foreach (var oATSRouteRow in FilteredList)
                        {
                            if (oATSRouteRow.Row_Id != pRouteRow.Row_Id)
                            {
                                if (oATSRouteRow.WPT1Key.ToUpper().Trim() == WPT1_KEY.ToUpper().Trim())
                                {
                                    // it is an overlapping RNAV
                                    if (Convert.ToDouble(oATSRouteRow.WPT1Brg) >= pRouteRow.dblLowRange1 && Convert.ToDouble(oATSRouteRow.WPT1Brg) <= pRouteRow.dblHighRange1)
                                    {
                                        // Same start and a bearing within ±2: the RNAV row is
                                        // hidden if the neighbour is at least as long. For a
                                        // source at 45 the window is 43 to 47.
                                        if (oATSRouteRow.Length >= pRouteRow.Length)
                                        {
                                            if (!m_pExclusionList.Contains(pRouteRow.Row_Id))
                                            {
                                                m_pExclusionList.Add(pRouteRow.Row_Id);
                                                pRouteRow.Show_It = aeroShowIt.No;
                                                RouteListForGDB.Add(pRouteRow.Row_Id);                                    
                                            }
                                        }
                                    }
                                }
                                else if (oATSRouteRow.WPT1Key.ToUpper().Trim() == WPT2_KEY.ToUpper().Trim())
                                {
                                    // it is an overlapping ATS connected
                                    if (!m_pExclusionList.Contains(pRouteRow.Row_Id))
                                    {
                                        // The neighbour begins where the RNAV row ends. The row is
                                        // hidden with no bearing or length test.
                                        m_pExclusionList.Add(pRouteRow.Row_Id);
                                        pRouteRow.Show_It = aeroShowIt.No;
                                        RouteListForGDB.Add(pRouteRow.Row_Id);                                    
                                    }
                                }
                                else if (oATSRouteRow.WPT2Key.ToUpper().Trim() == WPT2_KEY.ToUpper().Trim())
                                {
                                    // it is an overlapping RNAV
                                    if (Convert.ToDouble(oATSRouteRow.WPT1Brg) >= pRouteRow.dblLowRange1 && Convert.ToDouble(oATSRouteRow.WPT1Brg) <= pRouteRow.dblHighRange1)
                                    {
                                        // Same end waypoint: the neighbour's start bearing is
                                        // still tested against the source's forward window, and
                                        // the RNAV row is hidden only if the neighbour is at least
                                        // as long.
                                        if (oATSRouteRow.Length >= pRouteRow.Length)
                                        {
                                            if (!m_pExclusionList.Contains(pRouteRow.Row_Id))
                                            {
                                                m_pExclusionList.Add(pRouteRow.Row_Id);
                                                pRouteRow.Show_It = aeroShowIt.No;
                                                RouteListForGDB.Add(pRouteRow.Row_Id);                                    
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // it is an overlapping RNAV Duo
                                    if (Convert.ToDouble(oATSRouteRow.WPT1Brg) >= pRouteRow.dblLowRange2 && Convert.ToDouble(oATSRouteRow.WPT1Brg) <= pRouteRow.dblHighRange2)
                                    {
                                        // The neighbour ends at the source's start, and its
                                        // bearing lies in the reciprocal window, for example 223
                                        // to 227 for a source at 45. The id only joins the
                                        // exclusion list and is not written, so the row keeps
                                        // ShowIt 1 in the data.
                                        if (!m_pExclusionList.Contains(pRouteRow.Row_Id))
                                            m_pExclusionList.Add(pRouteRow.Row_Id);
                                    }
                                }
                            }
                        }
                        // One step per examined source row. No Continue check is made, so this
                        // pass cannot be stopped early.
                        if (pTrackCancel != null)
                            pStepProgessor.Step();
                    }
                }

                RouteListForGDB.Sort();

                // Write phase: rows whose ids were collected get ShowIt 0 and a fresh LastUpdate.
                // The Show_It check reads the stored value of the rebuilt row.
                pUpdateCursor = pATSRoutesFC.Update(pQueryFilter, false);
                pFeature = pUpdateCursor.NextFeature();
                while (pFeature != null)
                {
                    ATSRouteHiderRow pTargetRow = new ATSRouteHiderRow(pFeature, dic);
                    if (RouteListForGDB.Contains(pTargetRow.Row_Id))
                    {
                        if (pTargetRow.Show_It != aeroShowIt.No)
                        {
                            pFeature.set_Value(dic["ShowIt"], 0);
                            pFeature.set_Value(dic["LastUpdate"], DateTime.Now);
                            pFeature.Store();
                        }
                    }
                    if (pFeature != null) { Marshal.ReleaseComObject(pFeature); pFeature = null; }
                    pFeature = pUpdateCursor.NextFeature();
                }

                // Refreshes the geo-selection drawing phase once all stores are done.
                pActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeoSelection, null, null);
            }
            catch (Exception ex)
            {
                // Handled without rethrowing. The exclusion list keeps every id added before the
                // failure, even for rows that were never written.
                ExceptionHandler.HandleException(typeof(modUtilities).Namespace, ex);
            }
            finally
            {
                // Releases the COM cursors and rows still referenced when leaving the method.
                if (pFeature != null) { Marshal.ReleaseComObject(pFeature); pFeature = null; }
                if (pUpdateCursor != null) { Marshal.ReleaseComObject(pUpdateCursor); pUpdateCursor = null; }
                if (pRow != null) { Marshal.ReleaseComObject(pRow); pRow = null; }
                if (pCursor != null) { Marshal.ReleaseComObject(pCursor); pCursor = null; }
            }
        }
        #endregion RNAV Routes

        #region StoreFeature,UpdateFeature
        /// <summary>
        /// Function Name: StoreFeature
        /// </summary>
        public static void StoreFeature(IFeature pFeature, object value, string sFieldName, int iFieldIndx = -1)
        {
            try
            {
                // Writes value to one field and stamps LastUpdate, but only when the stored
                // value's text differs from value's text. For example, a stored 0 and a value of 1
                // compare as "0" and "1", so the feature is stored. A null feature skips the
                // lookup and then fails on first use, landing in the general catch.
                int iLastUpdateField = -1;
                if (pFeature != null)
                {
                    // The LastUpdate index is looked up on every call. If the field is missing,
                    // FindField gives -1.
                    iLastUpdateField = pFeature.Fields.FindField("LastUpdate");
                }

                // A caller-supplied index avoids looking the field up by name on every call, as
                // setVisible does. -1 means the index is resolved from sFieldName.
                if (iFieldIndx != -1)
                {
                    // The comparison is on strings, so a stored 1 and a value of "1" count as
                    // equal and no write happens.
                    if (pFeature.get_Value(iFieldIndx).ToString() != value.ToString())
                    {
                        pFeature.set_Value(iLastUpdateField, DateTime.Now);
                        pFeature.set_Value(iFieldIndx, value);
                        pFeature.Store();
                    }
                }
                else
                {
                    // The name is resolved here only when no index was passed. The comparison and
                    // store then follow the same rule as above.
                    iFieldIndx = pFeature.Fields.FindField(sFieldName);
                    if (pFeature.get_Value(iFieldIndx).ToString() != value.ToString())
                    {
                        pFeature.set_Value(iLastUpdateField, DateTime.Now);
                        pFeature.set_Value(iFieldIndx, value);
                        pFeature.Store();
                    }
                }
            }
            catch (MissingFieldException ex)
            {
                // All three handlers pass the exception on to ExceptionHandler the same way. The
                // feature is left as it was unless Store had already run.
                ExceptionHandler.HandleException(typeof(modUtilities).Namespace, ex);
            }
            catch (InvalidCastException ex)
            {
                ExceptionHandler.HandleException(typeof(modUtilities).Namespace, ex);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(modUtilities).Namespace, ex);
            }
        }
        #endregion

        private static string EscapeSqlValue(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal: AB'C
            // becomes AB''C. A null map id returns null, which string.Format renders as an empty
            // literal.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// In-memory snapshot of one route row used by the hiding passes. Its bearing windows are
        /// fixed at construction. Show_It is the only property the passes change afterwards, to
        /// mark rows hidden.
        /// </summary>
        public class ATSRouteHiderRow : IComparable<ATSRouteHiderRow>
        {
            public string WPT1Key { get; private set; }
            public string WPT2Key { get; private set; }
            /// <summary>
            /// Start bearing parsed from the wpt1_brg field. It is the centre of the forward window
            /// and, once 180 is added or subtracted, of the reciprocal one.
            /// </summary>
            public double WPT1Brg { get; private set; }
            public string Client_Key { get; private set; }
            /// <summary>
            /// Set from the stored ShowIt integer cast to aeroShowIt. A null field reads as -1
            /// before the cast.
            /// </summary>
            public aeroShowIt Show_It { get; set; }
            public int FC_Subtype { get; private set; }
            /// <summary>
            /// Polyline length from ShapeCopy, or 0 when no copy is available. The passes use it to
            /// break overlaps: the longer or equal row loses.
            /// </summary>
            public double Length { get; private set; }

            /// <summary>
            /// Forward window is dblLowRange1 to dblHighRange1; reciprocal window is dblLowRange2
            /// to dblHighRange2. Each spans 4 degrees and is not wrapped at 0 or 360.
            /// </summary>
            public double dblLowRange1 { get; private set; }
            public double dblLowRange2 { get; private set; }
            public double dblHighRange1 { get; private set; }
            public double dblHighRange2 { get; private set; }
            /// <summary>
            /// The object id, or -99999 when the row lacked a required value; the passes drop rows
            /// holding that value.
            /// </summary>
            public int Row_Id { get; private set; }

            /// <summary>
            /// Reads the row through the field-index dictionary. Every other property is filled
            /// only when both waypoint keys are non-empty, the bearing parses as a double and the
            /// row has a shape. Otherwise only Row_Id is set, to -99999.
            /// </summary>
            public ATSRouteHiderRow(IRow ipRow, Dictionary<string, int> oDicWorkFlowProcessesFields)
            {
                string strWPT1Key = string.Empty;
                string strWPT2Key = string.Empty;
                string strWPT1Brg = string.Empty;
                // The -99999 start value is overwritten by TryParse, which sets it to 0 on
                // failure; the row is then rejected anyway.
                double dblWPT1Brg = -99999;
                strWPT1Key = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt1_key"], null);
                strWPT2Key = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt2_key"], null);
                // Read as a string and parsed below, so a bearing stored as text or as a number
                // both work as long as it parses.
                strWPT1Brg = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt1_brg"], "").ToString();
                // The cast to IFeature means a plain table row yields null here, and its Shape
                // access fails with NullReferenceException.
                if (!string.IsNullOrEmpty(strWPT1Key) && !string.IsNullOrEmpty(strWPT2Key) && Double.TryParse(strWPT1Brg, out dblWPT1Brg) && (ipRow as IFeature).Shape != null)
                {
                    this.WPT1Key = strWPT1Key;
                    this.WPT2Key = strWPT2Key;
                    this.WPT1Brg = dblWPT1Brg;
                    this.Client_Key = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["client_key"], null);
                    this.Show_It = (aeroShowIt)SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["ShowIt"], -1);
                    this.FC_Subtype = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["fc_subtype"], null);
                    // The length is reset first so it stays 0 when no shape copy is returned.
                    this.Length = 0;
                    IFeature ipFeature = (IFeature)ipRow;
                    if (ipFeature.ShapeCopy != null)
                    {
                        IPolyline pPolyline = (IPolyline)ipFeature.ShapeCopy;
                        this.Length = pPolyline.Length;
                    }
                    // Set only on the success path; the else branch stores the marker instead.
                    this.Row_Id = ipRow.OID;
                    // Example: a bearing of 90 gives reciprocal 270, then windows 88–92 and
                    // 268–272. A bearing of 200 gives reciprocal 20, then 198–202 and 18–22. A
                    // bearing of 1 gives -1 to 3 with no wrap, so 359 is outside it.
                    this.dblLowRange1 = this.WPT1Brg;
                    if (this.dblLowRange1 >= 180)
                    {
                        this.dblLowRange2 = this.dblLowRange1 - 180;
                    }
                    else
                    {
                        this.dblLowRange2 = this.dblLowRange1 + 180;
                    }
                    // The low bound is shifted first and the high bound derived from it, so high
                    // equals the centre plus 2.
                    this.dblLowRange1 = this.dblLowRange1 - 2;
                    this.dblHighRange1 = this.dblLowRange1 + 4;
                    this.dblLowRange2 = this.dblLowRange2 - 2;
                    this.dblHighRange2 = this.dblLowRange2 + 4;
                }
                else
                {
                    // Marks the row as unusable. The passes test Row_Id for this value and skip
                    // the row.
                    this.Row_Id = -99999;
                }
            }

            /// <summary>
            /// Used by the List.Sort calls on FilteredRows. It returns -1 unless subtype, bearing,
            /// client key and Show_It are all equal.
            /// </summary>
            public int CompareTo(ATSRouteHiderRow other)
            {
                int iResult = -1;
                if (FC_Subtype != other.FC_Subtype || WPT1Brg != other.WPT1Brg || Client_Key != other.Client_Key || Show_It != other.Show_It)
                {
                    return -1;
                }
                else if (WPT1Key == other.WPT1Key || WPT2Key == other.WPT1Key)
                {
                    // With those four equal, 0 is returned when this row starts, or ends, at the
                    // other row's start key; otherwise the result is -1.
                    return 0;
                }
                return iResult;
            }
        }
    }
}
