/// <summary>
/// modHideATSRoutesBasedOnPriority 
/// This hides the segments based on priority.
/// </summary>
/// <purpose>
/// Hides the segments of overlapping ATS routes based on the priority
/// </purpose>

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.SystemUI;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.Production.Engine;
namespace ESRI.Production.Aviation.WelreTo.ATSRouteHider
{
    [ComVisible(true), Guid("9969FEC0-7912-4BFC-ACA7-720FFBF6BADC"), ClassInterface(ClassInterfaceType.None)]
    public class modHideATSRoutesBasedOnPriority
    {
        #region Private members
        /// <summary>
        /// Holds only rows that have both waypoint keys and a shape, in the sort order.
        /// showhideATSSegOnChart searches this list both for the chosen segment and for its sibling
        /// segments, so rows outside the selection set are never found there.
        /// </summary>
        private List<ATSRouteHiderRow> m_ATSRoutesList;
        /// <summary>
        /// OIDs of route rows whose ShowIt is to be set to 0. Entries may repeat, because the
        /// chosen segment's own OID is added without a Contains check; the lookups below only test
        /// membership, so repeats are harmless.
        /// </summary>
        private List<Int32> m_oNATSRouteHiderList;
        /// <summary>
        /// Route OIDs whose waypoints, matched through the waypoint ATS_OID field, are to be
        /// hidden. Only the chosen segment's OID goes here, not its subtype 7 or 8 siblings.
        /// </summary>
        private List<Int32> m_oNWptATSRouteOIDList;
        /// <summary>
        /// OIDs of route rows whose ShowIt is to be set to 1. The winning segment of a group lands
        /// here after it is already in the hide list, and the write pass checks this list first.
        /// </summary>
        private List<Int32> m_oYATSRouteHiderList;
        private List<Int32> m_oYWptATSRouteOIDList;
        #endregion
        /// <summary>
        /// Hides ATS routes based on priority among the overlaping segments as well as
        /// the corresponding waypoints.
        /// Seg with lower priority will be hidden
        /// </summary>
        /// <param name="pATSRoutesFClass">Input ATS Routes Feature Class</param>
        /// <param name="pWaypointsFClass">Input ATS Routes waypoints Feature Class</param>
        /// <param name="pTrackCancel">Input Track Cancel object to</param>
        /// <param name="pSelectionSet">[Optional] if provided hides ATS Routes based on selection set</param>
        /// <returns></returns>
        public bool hideLowPriorityATSRoutes(IFeatureClass pATSRoutesFClass, IFeatureClass pWaypointsFClass, string mapID,
            ITrackCancel pTrackCancel = null, ISelectionSet pSelectionSet = null)
        {
            ITableSort pTableSort = null;
            ICursor pCursor = null;
            IRow pRow = null;
            IFeature pFeature = null;
            IStepProgressor pStepProgressor = null;
            IProgressDialog2 pProgressDialog = null;
            string wpt1Key1 = string.Empty;
            string wpt2Key1 = string.Empty;

            bool bContinue = true;

            try
            {

                // The sort orders rows by wpt1_key and then wpt2_key, case-sensitively. This puts
                // segments that share the same key pair next to each other, which the single-pass
                // grouping loop below depends on.
                pTableSort = new TableSortClass();
                pTableSort.Fields = "wpt1_key,wpt2_key";
                pTableSort.set_Ascending("wpt1_key", true);
                pTableSort.set_Ascending("wpt2_key", true);
                pTableSort.set_CaseSensitive("wpt1_key", true);
                pTableSort.set_CaseSensitive("wpt2_key", true);
                pTableSort.Table = pATSRoutesFClass as ITable;
                // With a null selection set the whole table is sorted; otherwise only the selected
                // rows are read.
                pTableSort.SelectionSet = pSelectionSet;

                // The null argument means no progress or cancel tracking is passed to the sort
                // itself.
                pTableSort.Sort(null);

                pCursor = pTableSort.Rows;
                pRow = pCursor.NextRow();

                if (pTrackCancel != null)
                {
                    pTrackCancel.Reset();
                    pStepProgressor = (IStepProgressor)pTrackCancel.Progressor;

                    // MaxRange counts every feature or every selected row, but the grouping loop
                    // steps once per loaded row. Rows rejected by ATSRouteHiderRow therefore leave
                    // the bar short of full.
                    if (pSelectionSet == null)
                        pStepProgressor.MaxRange = pATSRoutesFClass.FeatureCount(null);
                    else
                        pStepProgressor.MaxRange = pSelectionSet.Count;

                    pStepProgressor.StepValue = 1;
                    pStepProgressor.Message = "Hiding overlapping ATS Routes based on priority...";
                    pProgressDialog = (IProgressDialog2)pStepProgressor;
                    pProgressDialog.CancelEnabled = true;  
                    pProgressDialog.ShowDialog();
                }


                // Collects the consecutive rows of the current key-pair group until a different
                // pair appears.
                List<ATSRouteHiderRow> oOverlappingSegments = new List<ATSRouteHiderRow>();
                string[] fields = { "wpt1_key", "wpt2_key", "client_key", 
                                            "fc_subtype", "ShowIt", 
                                          "MapID", "freq_class", 
                                          "status", "LastUpdate"
                                      };
                // Maps each field name in the array to its index in the route class. The indexer
                // lookups below and in ATSRouteHiderRow expect every name to be present.
                var dicATSRoutesFields = SummaryTableUtilities.GetFieldIndices(pATSRoutesFClass.Fields, fields, true);                

                m_ATSRoutesList = new List<ATSRouteHiderRow>();
                while (pRow != null)
                {

                    ATSRouteHiderRow ATSRoute = new ATSRouteHiderRow(pRow, dicATSRoutesFields);
                    // -99999 marks a row whose wpt1_key or wpt2_key is empty or whose shape is
                    // null; such rows are skipped entirely.
                    if (ATSRoute.OID != -99999)
                        m_ATSRoutesList.Add(ATSRoute);

                    if (pRow != null)
                    {
                        // Each row's COM reference is released before the cursor fetches the next
                        // one, because the loaded data now lives in the ATSRouteHiderRow object.
                        Marshal.ReleaseComObject(pRow);
                        pRow = null;
                    }

                    pRow = pCursor.NextRow();
                }

                if (pCursor != null)
                {
                    Marshal.ReleaseComObject(pCursor);
                    pCursor = null;
                }

                m_oNATSRouteHiderList = new List<Int32>();
                m_oNWptATSRouteOIDList = new List<Int32>();
                m_oYATSRouteHiderList = new List<Int32>();
                m_oYWptATSRouteOIDList = new List<Int32>();
                // The four lists are recreated on every call, so results from an earlier run never
                // leak into this one.
                foreach (ATSRouteHiderRow oATSRouteRow in m_ATSRoutesList)
                {
                    if (bContinue)
                    {
                        // The keys start empty and loaded rows never have empty keys, so the first
                        // row always falls to the else branch. That branch opens the first group
                        // without resolving anything. A row with the current pair reversed also
                        // joins the group, but only when it is adjacent in the sort order.
                        if ((wpt1Key1 == oATSRouteRow.WPT1Key && wpt2Key1 == oATSRouteRow.WPT2Key) ||
                            (wpt2Key1 == oATSRouteRow.WPT1Key && wpt1Key1 == oATSRouteRow.WPT2Key)
                            )
                        {
                            oOverlappingSegments.Add(oATSRouteRow);
                        }
                        else
                        {
                            // A group is resolved once a row with a different pair starts the next
                            // group (the last group after the loop), and only when it holds two or
                            // more segments, since a single segment has nothing to overlap.
                            if (oOverlappingSegments.Count() > 1)
                            {
                                hideLowPriorityATSSegments(oOverlappingSegments, mapID);
                            }
                            // The current group is discarded and restarted with the row that broke
                            // the sequence, and the comparison keys move to that row's pair.
                            oOverlappingSegments.Clear();
                            oOverlappingSegments.Add(oATSRouteRow);
                            wpt1Key1 = oATSRouteRow.WPT1Key;
                            wpt2Key1 = oATSRouteRow.WPT2Key;
                        }

                        if (pTrackCancel!=null)
                        {
                            // Continue returns false once the user cancels. From then on the
                            // remaining iterations do nothing and the final group is left
                            // unresolved.
                            bContinue = pTrackCancel.Continue();
                            pStepProgressor.Step();
                        }
                    }
                }
                // The last group is never followed by a differing row, so it is resolved here.
                if (bContinue && oOverlappingSegments.Count() > 1)
                {
                    hideLowPriorityATSSegments(oOverlappingSegments, mapID);
                }


                // Reset ShowIt flags in ATS Routes FC
                pCursor = pTableSort.Rows;
                // A second cursor from the same sort re-reads the rows. The rows from the first
                // cursor were already released, and Store needs live features.
                pFeature = pCursor.NextRow() as IFeature;
                while (pFeature != null)
                {
                    // Rows rebuilt here that fail validation get OID -99999. Since no list holds
                    // that value, they are left untouched.
                    ATSRouteHiderRow oATSRouteRow = new ATSRouteHiderRow(pFeature, dicATSRoutesFields);

                    // The show list is tested first. For a group of two segments that share one
                    // pair, both OIDs enter the hide list, one also enters the show list, and that
                    // one ends with ShowIt 1 while the other gets 0.
                    if (m_oYATSRouteHiderList.Contains(oATSRouteRow.OID))
                    {
                        // Values are only written when they change, so LastUpdate is stamped only
                        // on rows whose visibility actually flips.
                        if (oATSRouteRow.Show_It != 1)
                        {
                            pFeature.set_Value(dicATSRoutesFields["ShowIt"], 1);
                            pFeature.set_Value(dicATSRoutesFields["LastUpdate"], DateTime.Now);
                            pFeature.Store();
                        }
                    }
                    else if (m_oNATSRouteHiderList.Contains(oATSRouteRow.OID))
                    {
                        if (oATSRouteRow.Show_It != 0)
                        {
                            pFeature.set_Value(dicATSRoutesFields["ShowIt"], 0);
                            pFeature.set_Value(dicATSRoutesFields["LastUpdate"], DateTime.Now);
                            pFeature.Store();
                        }
                    }
                    if (pFeature != null)
                    {
                        Marshal.ReleaseComObject(pFeature);
                        pFeature = null;
                    }
                    pFeature = pCursor.NextRow() as IFeature;
                }

                if (pFeature != null)
                {
                    Marshal.ReleaseComObject(pFeature);
                    pFeature = null;
                }

                if (pCursor != null)
                {
                    Marshal.ReleaseComObject(pCursor);
                    pCursor = null;
                }

                // Reset ShowIt flags in corresponding waypoints
                IQueryFilter pQueryFilter = new QueryFilterClass();
                // Only waypoint rows of subtype 3 on the given map (on every map for "All") are
                // updated. Single quotes in mapID are doubled so the value stays one SQL string
                // literal, and a null mapID is treated as an empty string.
                pQueryFilter.WhereClause = mapID == "All" ? "fc_subtype = 3" : string.Format("{0} = 3 AND {1} = '{2}'", "fc_subtype", 
                                                                                    "MAPID", (mapID ?? string.Empty).Replace("'", "''"));
                pQueryFilter.SubFields = "ShowIt,ATS_OID,LastUpdate";

                // The update cursor only returns the three listed subfields, which is why the
                // field indices are taken from the returned feature rather than from the class.
                IFeatureCursor pFCursor = pWaypointsFClass.Update(pQueryFilter, false);
                IFeature pWptFeature = pFCursor.NextFeature();

                // If the filter matches no waypoints, the indices stay -1 and the loop below does
                // not run, so they are never used.
                Int32 iShowItFieldIndex1 = -1, iATSOID1 = -1, iLastUpDateFieldIndex = -1;
                if (pWptFeature != null)
                {
                    iShowItFieldIndex1 = pWptFeature.Fields.FindField("ShowIt");
                    iATSOID1 = pWptFeature.Fields.FindField("ATS_OID");
                    iLastUpDateFieldIndex = pWptFeature.Fields.FindField("LastUpdate");
                }
                while (pWptFeature != null)
                {
                    // ATS_OID holds the OID of the route segment a waypoint belongs to. That is
                    // how waypoint rows are matched against the route OID lists.
                    Int32 iWptATSOID = Convert.ToInt32(pWptFeature.get_Value(iATSOID1));
                    // The show list is checked before the hide list, as for the routes above: the
                    // winning segment's ATS_OID sits in both lists and its waypoints must end up
                    // visible.
                    if (m_oYWptATSRouteOIDList.Contains(iWptATSOID))
                    {
                        // A null ShowIt is read as -1, which differs from both 1 and 0, so such
                        // waypoints are always written.
                        Int32 iWptShowIt = SummaryTableUtilities.GetValue<int>(pWptFeature, iShowItFieldIndex1, -1);
                        if (iWptShowIt != 1)
                        {
                            pWptFeature.set_Value(iShowItFieldIndex1, 1);
                            pWptFeature.set_Value(iLastUpDateFieldIndex, DateTime.Now);
                            pWptFeature.Store();
                        }
                    }
                    else if (m_oNWptATSRouteOIDList.Contains(iWptATSOID))
                    {
                        Int32 iWptShowIt = SummaryTableUtilities.GetValue<int>(pWptFeature, iShowItFieldIndex1, -1);
                        if (iWptShowIt != 0)
                        {
                            pWptFeature.set_Value(iShowItFieldIndex1, 0);
                            pWptFeature.set_Value(iLastUpDateFieldIndex, DateTime.Now);
                            pWptFeature.Store();
                        }
                    }
                    if (pWptFeature != null)
                    {
                        Marshal.ReleaseComObject(pWptFeature);
                        pWptFeature = null;
                    }
                    pWptFeature = pFCursor.NextFeature();
                }
                if (pWptFeature != null)
                {
                    Marshal.ReleaseComObject(pWptFeature);
                    pWptFeature = null;
                }

                if (pFCursor != null)
                {
                    Marshal.ReleaseComObject(pFCursor);
                    pFCursor = null;
                }


                // The result is false after a cancel, yet the ShowIt values for groups resolved
                // before the cancel have already been stored.
                return bContinue;
            }
            catch (Exception ex)
            {
                // Any exception is reported and the method falls through to return false, so false
                // means either cancellation or failure.
                ExceptionHandler.HandleException(typeof(modHideATSRoutesBasedOnPriority).Namespace, ex);
            }
            return false;
        }

        /// <summary>
        /// Set ShowIt flags in chart based on priority
        /// </summary>
        /// <param name="pOverlappingSegments"></param>
        private void hideLowPriorityATSSegments(List<ATSRouteHiderRow> pOverlappingSegments, string mapID)
        {
            ATSRouteHiderRow HighSegment = null;
            ATSRouteHiderRow MedSegment = null;
            ATSRouteHiderRow LowSegment = null;
            ATSRouteHiderRow LowNIU = null;
            ATSRouteHiderRow ATSSegment = null;

            try
            {
                // Every segment of the group is first marked hidden. Only the single winner picked
                // after the loop is then marked shown as well.
                for (int iSeg = 0; iSeg < pOverlappingSegments.Count(); iSeg++)
                {
                    ATSSegment = pOverlappingSegments[iSeg];
                    showhideATSSegOnChart(ATSSegment, mapID, true); // Hide the segment in chart first

                    switch (ATSSegment.Freq_Class)
                    {
                        case "A":
                            // Status is cast to aeroATSRouteStatus; case 0 is the enum value zero,
                            // and Unusable is the only other status accepted.
                            switch ((aeroATSRouteStatus)ATSSegment.Status)
                            {
                                case 0:
                                    // Only the first segment met in each tier is kept. Later
                                    // segments of the same tier stay hidden even though they have
                                    // equal standing.
                                    if (HighSegment == null)
                                        HighSegment = ATSSegment;
                                    break;
                                case aeroATSRouteStatus.Unusable:
                                    {
                                        if (MedSegment == null)
                                            MedSegment = ATSSegment;
                                        break;
                                    }
                                default:
                                    {
                                        // For an unrecognised status, a message box is shown once
                                        // per such segment. The segment stays hidden and is never
                                        // a candidate.
                                        MessageBox.Show(Properties.Resources.hideLowPriorityATSRoute);
                                        break;
                                    }
                            }
                            break;

                        case "B":
                            switch ((aeroATSRouteStatus)ATSSegment.Status)
                            {
                                case 0:
                                    if (LowSegment == null)
                                        LowSegment = ATSSegment;
                                    break;
                                case aeroATSRouteStatus.Unusable:
                                    {
                                        if (LowNIU == null)
                                            LowNIU = ATSSegment;
                                        break;
                                    }
                                default:
                                    {
                                        MessageBox.Show(Properties.Resources.hideLowPriorityATSRoute);
                                        break;
                                    }
                            }
                            break;

                        default:
                            {
                                // An unknown freq_class ends the whole group at once. Segments
                                // already processed stay in the hide list and no winner is shown,
                                // while segments after it are not touched at all.
                                MessageBox.Show(Properties.Resources.hideLowPriorityATSFreq);
                                return;
                            }
                    }
                }

                // The tiers are ranked A/status 0, then A/Unusable, then B/status 0, then
                // B/Unusable. For a group of B/status 0, A/Unusable and A/status 0, all three are
                // hidden and the A/status 0 segment is shown.
                if (HighSegment != null)
                {
                    showhideATSSegOnChart(HighSegment, mapID, false);
                }
                else if (MedSegment != null)
                {
                    showhideATSSegOnChart(MedSegment, mapID, false);
                }
                else if (LowSegment != null)
                {
                    showhideATSSegOnChart(LowSegment, mapID, false);
                }
                else if (LowNIU != null)
                {
                    showhideATSSegOnChart(LowNIU, mapID, false);
                }
            }
            catch (Exception ex)
            {
                // Because the exception is caught here, a failing group does not stop the caller
                // from resolving the following groups.
                ExceptionHandler.HandleException(typeof(modHideATSRoutesBasedOnPriority).Namespace, ex);
            }
        }

        /// <summary>
        /// Show/Hide all segments of ATS Routes in the current chart based on selected oRouteSegment in chart.
        /// </summary>
        /// <param name="pATSRouteSegment">Chart Selected ATS Route Row</param>
        /// <param name="bhide"></param>
        private void showhideATSSegOnChart(ATSRouteHiderRow pATSRouteSegment, string mapID, bool bhide)
        {
            try
            {
                List<ATSRouteHiderRow> oChartATSSegments = new List<ATSRouteHiderRow>();
                // When a specific map is given, the segment only counts if its MapId matches.
                // Otherwise nothing is recorded for it, and it keeps its current ShowIt.
                if (mapID != "All")
                {
                    oChartATSSegments = m_ATSRoutesList.Where(oATSRouteRow => (oATSRouteRow.OID == pATSRouteSegment.OID && oATSRouteRow.MapId == mapID)).ToList();
                }
                else
                {
                    oChartATSSegments = m_ATSRoutesList.Where(oATSRouteRow => (oATSRouteRow.OID == pATSRouteSegment.OID)).ToList();
                }

                if (oChartATSSegments.Count > 0)
                {
                    // OIDs are unique within one feature class, so at most one row can match and
                    // taking index 0 is enough.
                    ATSRouteHiderRow pChartATSRoute = oChartATSSegments[0];
                    if (bhide)
                        m_oNATSRouteHiderList.Add(pChartATSRoute.OID);
                    else
                        m_oYATSRouteHiderList.Add(pChartATSRoute.OID);

                    // Siblings are the loaded rows of subtype 7 or 8 that have the same MapId and
                    // client_key as the segment. They receive the same show or hide decision as
                    // the segment itself.
                    List<ATSRouteHiderRow> pChartATSSegments = m_ATSRoutesList.Where(oATSRouteRow => ((oATSRouteRow.FC_Subtype == 7 || oATSRouteRow.FC_Subtype == 8)
                                                                                                        && oATSRouteRow.MapId == pChartATSRoute.MapId && oATSRouteRow.Client_Key == pChartATSRoute.Client_Key)).ToList();
                    foreach (ATSRouteHiderRow pChartATSRouteSegment in pChartATSSegments)
                    {
                        if (bhide)
                        {
                            if (!m_oNATSRouteHiderList.Contains(pChartATSRouteSegment.OID))
                                m_oNATSRouteHiderList.Add(pChartATSRouteSegment.OID);
                        }
                        else
                        {
                            if (!m_oYATSRouteHiderList.Contains(pChartATSRouteSegment.OID))
                                m_oYATSRouteHiderList.Add(pChartATSRouteSegment.OID);
                        }
                    }

                    // Get Associated Wpt Subtype rows
                    if (bhide)
                        m_oNWptATSRouteOIDList.Add(pChartATSRoute.OID);
                    else
                        m_oYWptATSRouteOIDList.Add(pChartATSRoute.OID);

                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(modHideATSRoutesBasedOnPriority).Namespace, ex);
            }

        }

        /// <summary>
        /// Holds a snapshot of one route row's values, read through the field index dictionary
        /// built in hideLowPriorityATSRoutes. The caller uses OID -99999 to recognise an invalid
        /// row.
        /// </summary>
        public class ATSRouteHiderRow
        {
            public string WPT1Key { get; private set; }
            public string WPT2Key { get; private set; }
            public string Client_Key { get; private set; }
            public int Show_It { get; private set; }
            public int FC_Subtype { get; private set; }
            public string MapId { get; private set; }
            public string Freq_Class { get; private set; }
            public int Status { get; private set; }
            public int OID { get; private set; }


            /// <summary>
            /// The row must be an IFeature, because its Shape is read. For invalid rows every
            /// property except OID keeps its default of null or 0.
            /// </summary>
            public ATSRouteHiderRow(IRow ipRow, Dictionary<string, int> oDicWorkFlowProcessesFields)
            {
                string wpt1_key = string.Empty;
                string wpt2_key = string.Empty;
                wpt1_key = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt1_key"], null);
                wpt2_key = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt2_key"], null);

                //if any of the following values does not exist or shape is null, leave the OID as -99999
                if (!string.IsNullOrEmpty(wpt1_key) && !string.IsNullOrEmpty(wpt2_key) && (ipRow as IFeature).Shape!=null)
                {
                    WPT1Key = wpt1_key;
                    WPT2Key = wpt2_key;
                    Client_Key = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["client_key"], null);
                    // The null argument is the default GetValue falls back to when the field has
                    // no usable value.
                    Show_It = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["ShowIt"], null);
                    FC_Subtype = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["fc_subtype"], null);
                    MapId = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["MapID"], null);
                    Freq_Class = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["freq_class"], null);
                    Status = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["status"], null);
                    // OID is set last and only on the valid path, so any OID other than -99999
                    // guarantees the other properties were read.
                    OID = ipRow.OID;
                }
                else
                {
                    OID = -99999;
                }
            }

            /// <summary>
            /// Rows render as their OID, which keeps lists of them readable when inspected.
            /// </summary>
            public override string ToString()
            {
                return OID.ToString();
            }
        }

    }
}
