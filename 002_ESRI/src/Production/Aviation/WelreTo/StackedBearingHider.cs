/*
 * Decides which bearing annotations to hide where several ATS route segments run between the same
 * pair of waypoints. HideBearingsForOverlappingRoutes groups the input rows by waypoint pair, then
 * runs a forward-bearing pass and a reverse-bearing pass on each group. Each pass keeps one
 * bearing per group by pairwise priority comparison and appends every losing bearing feature to
 * m_oHiddenBearingAnnoList. The waypoint feature classes and the base route are stored in fields
 * by the entry method and read by every AbstractATSRouteSeg.Initialize call, so the private passes
 * depend on it having set them first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using System.Runtime.InteropServices;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// Summary description for StackedBearingHider.
    /// </summary>
    [ComVisible(true)]
    [Guid("9F4415A1-09DE-4C37-BEAB-6CAF74151BEA")]
    [ClassInterface(ClassInterfaceType.None)]
    public class StackedBearingHider
    {
        /// <summary>
        /// Set on each call to HideBearingsForOverlappingRoutes and passed, together with the
        /// second waypoint class, to every AbstractATSRouteSeg.Initialize in both passes.
        /// </summary>
        private IFeatureClass m_pWpt1FC = null;
        private IFeatureClass m_pWpt2FC = null;
        /// <summary>
        /// The first row of the input list. Every segment in every group is initialized against
        /// this same row.
        /// </summary>
        private ATSAnnoHiderRow m_pBaseRoute = null;

        /// <summary>
        /// Results accumulate here across calls. Nothing in this class clears the list, so reusing
        /// an instance appends to earlier results.
        /// </summary>
        public List<BearingAnnoRow> m_oHiddenBearingAnnoList = new List<BearingAnnoRow>();//The list of Hidden routes

        /// <summary> 
        /// Iterates through the list of Overlapping routes and determine which bearings(Forward and Reverse) is to show based on the Priority defined.
        /// </summary> 
        public void HideBearingsForOverlappingRoutes(List<ATSAnnoHiderRow> pRoutesToProcess, IFeatureClass pWpt1FC, IFeatureClass pWpt2FC, List<BearingAnnoRow> oBearingAnnoList, ITrackCancel pTrackCancel = null)
        {
            IStepProgressor pStepProgressor = null;
            IFeatureCursor pCursor = null;
            IFeature boFeature = null;
            ICursor pQueryCursor = null;

            try
            {
                // Without a caller tracker, a fresh CancelTracker is used so that Continue() below
                // still works. With one, the progressor is only set up when it is a step
                // progressor.
                if (pTrackCancel == null)
                {
                    pTrackCancel = new CancelTracker();
                }
                else if (pTrackCancel.Progressor != null && pTrackCancel.Progressor is IStepProgressor)
                {
                    modPublicUtils.InitProgDialog(pTrackCancel.Progressor, "", pRoutesToProcess.Count);
                    pStepProgressor = (IStepProgressor)pTrackCancel.Progressor;
                    pStepProgressor.Message = Properties.Resources.DeterminingOverlape;
                }
                pTrackCancel.Reset();
                m_pWpt1FC = pWpt1FC;
                m_pWpt2FC = pWpt2FC;
                if (pRoutesToProcess.Count > 0)//Select the first Route in the list as the base Route
                {
                    m_pBaseRoute = pRoutesToProcess[0];
                }
                else
                {
                    return;
                }
                // Each key row maps to all input rows that join the same two waypoints in either
                // direction, itself included. A row only becomes a key if ATSAnnoHiderRowComparer
                // does not match it to an existing key. Example: rows A→B, B→A and A→C give A→B
                // with [A→B, B→A], B→A with the same two rows unless the comparer equates it with
                // A→B, and A→C with [A→C]. The Where scan covers the full list for each new key.
                Dictionary<ATSAnnoHiderRow, List<ATSAnnoHiderRow>> dctSortedRouteLists = new Dictionary<ATSAnnoHiderRow, List<ATSAnnoHiderRow>>(new ATSAnnoHiderRowComparer());
                foreach (ATSAnnoHiderRow pATSRow in pRoutesToProcess)
                {
                    if (!dctSortedRouteLists.ContainsKey(pATSRow))
                    {
                        List<ATSAnnoHiderRow> tmpList = pRoutesToProcess.Where(i => (i.WPT1Key == pATSRow.WPT1Key && i.WPT2Key == pATSRow.WPT2Key) || (i.WPT1Key == pATSRow.WPT2Key && i.WPT2Key == pATSRow.WPT1Key)).ToList();
                        dctSortedRouteLists.Add(pATSRow, tmpList);
                    }
                }

                // Cancellation is checked once, between grouping and hiding. A cancel returns
                // before anything is added to the hidden list by this call.
                if (pTrackCancel.Continue())
                {
                    pTrackCancel.Reset();
                }
                else
                {
                    return;
                }

                // As above, only a step progressor set up by the caller is updated.
                if (pStepProgressor != null)
                {
                    modPublicUtils.InitProgDialog(pTrackCancel.Progressor, "", dctSortedRouteLists.Count);
                    pStepProgressor.Message = Properties.Resources.HidingOverlape;
                }

                // For each group the forward pass runs before the reverse pass. Both passes read
                // the same group and append to the same hidden list.
                foreach (ATSAnnoHiderRow pkey in dctSortedRouteLists.Keys)
                {
                    List<ATSAnnoHiderRow> pSortedOverlappingRoutes = dctSortedRouteLists[pkey];
                    ShowASingleBearing1(pSortedOverlappingRoutes, oBearingAnnoList);
                    ShowASingleBearing2(pSortedOverlappingRoutes, oBearingAnnoList);
                }

            }
            catch (Exception ex)
            {
                // Any exception ends the whole run after it is handed to the shared handler.
                // Bearings already added to the hidden list stay there.
                Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Uses the priority scheme to define which ones will show from the overlapping routes (Forward Bearing).
        /// </summary>
        /// <param name="pOverlappingRoutes">The overlapping route list</param>
        private void ShowASingleBearing1(List<ATSAnnoHiderRow> pOverlappingRoutes, List<BearingAnnoRow> oBearingAnnoList)
        {
            try
            {
                ATSAnnoHiderRow pRow2 = null;
                AbstractATSRouteSeg pAbstractRoute1 = new AbstractATSRouteSeg();
                int indexOfSegToHide = 0;
                // The index starts at the list count, which no row has, so if no row's forward
                // bearing is shown the second loop visits every row.
                indexOfSegToHide = pOverlappingRoutes.Count();

                // The single AbstractATSRouteSeg is re-initialized with each row. After the loop
                // it describes the last row, and indexOfSegToHide is the last index whose forward
                // bearing is shown.
                for (int i = 0; i < pOverlappingRoutes.Count(); i++)
                {
                    pRow2 = pOverlappingRoutes[i];
                    pAbstractRoute1.Initialize(m_pBaseRoute, pRow2, m_pWpt1FC, m_pWpt2FC, oBearingAnnoList);

                    if (pAbstractRoute1.Bearing1IsShown)
                    {
                        indexOfSegToHide = i;
                    }
                }

                // True selects the forward bearing's T flag in CalculateBearingPriority.
                bChkCalBearing = true;

                // Every row except indexOfSegToHide is compared, as in the reverse pass.
                for (int i = 0; i < pOverlappingRoutes.Count(); i++)//every other annotation of the overlapped set is hidden
                {
                    if (indexOfSegToHide != i)
                    {
                        pRow2 = pOverlappingRoutes[i];
                        AbstractATSRouteSeg pAbstractRoute2 = new AbstractATSRouteSeg();
                        pAbstractRoute2.Initialize(m_pBaseRoute, pRow2, m_pWpt1FC, m_pWpt2FC, oBearingAnnoList);

                        // Only rows with a shown forward bearing compete. The challenger is passed
                        // first, so it wins on equal priority. When it wins, the current winner's
                        // bearing is hidden and the challenger becomes the winner for later rows.
                        // Otherwise the challenger's bearing is hidden.
                        if ((pAbstractRoute2.Bearing1Feature != null) && pAbstractRoute2.Bearing1IsShown)
                        {
                            if ((ShowFirstRouteBearing(pAbstractRoute2, pAbstractRoute1, bChkCalBearing)))
                            {
                                m_oHiddenBearingAnnoList.Add(pAbstractRoute1.Bearing1Feature);
                                pAbstractRoute1 = pAbstractRoute2;
                            }
                            else
                            {
                                m_oHiddenBearingAnnoList.Add(pAbstractRoute2.Bearing1Feature);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Uses the priority scheme to define which ones will show from the overlapping routes (Reverse Bearing).
        /// </summary>
        /// <param name="pOverlappingRoutes">The overlapping route list</param>
        private void ShowASingleBearing2(List<ATSAnnoHiderRow> pOverlappingRoutes, List<BearingAnnoRow> oBearingAnnoList)
        {
            try
            {
                ATSAnnoHiderRow pRow2 = null;
                AbstractATSRouteSeg pAbstractRoute1 = new AbstractATSRouteSeg();
                int indexOfSegToHide = 0;
                // Same selection as the forward pass, but it keys on Bearing2IsShown. The reused
                // segment again ends describing the last row.
                indexOfSegToHide = pOverlappingRoutes.Count();

                for (int i = 0; i < pOverlappingRoutes.Count(); i++)
                {
                    pRow2 = pOverlappingRoutes[i];
                    pAbstractRoute1.Initialize(m_pBaseRoute, pRow2, m_pWpt1FC, m_pWpt2FC, oBearingAnnoList);

                    if (pAbstractRoute1.Bearing2IsShown)
                    {
                        indexOfSegToHide = i;
                    }
                }

                // False makes CalculateBearingPriority test Bearing2HasT instead of Bearing1HasT.
                bChkCalBearing = false;

                // Every row except indexOfSegToHide is visited, including rows before it.
                for (int i = 0; i <= pOverlappingRoutes.Count() - 1; i++)//every other annotation of the overlapped set is hidden
                {
                    if (i != indexOfSegToHide)
                    {
                        pRow2 = pOverlappingRoutes[i];
                        AbstractATSRouteSeg pAbstractRoute2 = new AbstractATSRouteSeg();
                        pAbstractRoute2.Initialize(m_pBaseRoute, pRow2, m_pWpt1FC, m_pWpt2FC, oBearingAnnoList);

                        // This is the same pairwise contest as the forward pass, except that the
                        // winner's reverse bearing is only added to the hidden list when it is not
                        // null.
                        if ((pAbstractRoute2.Bearing2Feature != null) && pAbstractRoute2.Bearing2IsShown)
                        {
                            if (ShowFirstRouteBearing(pAbstractRoute2, pAbstractRoute1, bChkCalBearing))
                            {
                                if (pAbstractRoute1.Bearing2Feature != null)
                                {
                                    m_oHiddenBearingAnnoList.Add(pAbstractRoute1.Bearing2Feature);
                                }                               
                                pAbstractRoute1 = pAbstractRoute2;
                            }
                            else
                            {
                                if (pAbstractRoute2.Bearing2Feature != null)
                                {
                                    m_oHiddenBearingAnnoList.Add(pAbstractRoute2.Bearing2Feature);
                                }   
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Priority of the determines which route, when re-drawn, will show when they are overlapping
        /// </summary>
        /// <param name="pAbstractRoute1">The route of the first route polyline</param>
        /// <param name="pAbstractRoute2">The route of the second route polyline</param>
        /// <returns>TRUE if the first route takes priority to show. FALSE if the first route takes priority to hide</returns>
        private bool ShowFirstRouteBearing(AbstractATSRouteSeg pAbstractRoute1, AbstractATSRouteSeg pAbstractRoute2, bool CalBearing)
        {
            try
            {
                bool bShowFirstRoutBearing = false;
                double iPriority1 = 0;
                double iPriority2 = 0;
                iPriority1 = CalculateBearingPriority(pAbstractRoute1, CalBearing);
                iPriority2 = CalculateBearingPriority(pAbstractRoute2, CalBearing);
                // Ties return true, so the first argument wins when the priorities are equal.
                bShowFirstRoutBearing = (iPriority1 >= iPriority2) ? true : false;
                return bShowFirstRoutBearing;

            }
            catch (Exception ex)
            {
                // On an exception false is returned, which the passes treat as the first argument
                // losing, so its bearing is hidden.
                Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return false;
        }

        /// <summary>
        /// Set by each pass just before its comparisons and passed through ShowFirstRouteBearing:
        /// true for the forward bearing, false for the reverse.
        /// </summary>
        Boolean bChkCalBearing;

        /// <summary>
        /// Sums distinct powers of two so each test outweighs every lower one combined. Status 0
        /// adds 32 and COURSE_GRID "0" adds 16. A bearing with T adds 8, and at most one of 4, 2 or
        /// 1 comes from frequency class and subtype, so the tests below status total at most 28,
        /// under 32. Example: status 0 with class B non-RNAV scores 34, beating COURSE_GRID 0 plus
        /// T plus class A at 28.
        /// </summary>
        private double CalculateBearingPriority(AbstractATSRouteSeg pAbstractATSRouteSeg, bool ChekBearinghasT)
        {
            try
            {
                double Priority = 0;

                if (pAbstractATSRouteSeg.Segment.STATUS == 0)
                {
                    Priority = Priority + Math.Pow(2, 5);   // the highest weight
                }

                if (Convert.ToString(pAbstractATSRouteSeg.Segment.COURSE_GRID) == "0")
                {
                    Priority = Priority + Math.Pow(2, 4);
                }

                // ChekBearinghasT picks whose T flag counts: Bearing1HasT when true, Bearing2HasT
                // when false.
                if (ChekBearinghasT)
                {
                    if (pAbstractATSRouteSeg.Bearing1HasT)
                    {
                        Priority = Priority + Math.Pow(2, 3);
                    }
                }
                else
                {
                    if (!ChekBearinghasT)
                    {
                        if (pAbstractATSRouteSeg.Bearing2HasT)
                        {
                            Priority = Priority + Math.Pow(2, 3);
                        }
                    }

                }

                // Class A or B counts only for segments that are not of the RNAV_Rte subtype. An
                // RNAV_Rte segment gets 1 whatever its class, and any other combination adds
                // nothing.
                if ((Convert.ToString(pAbstractATSRouteSeg.Segment.FREQ_CLASS) == "A") && (Convert.ToInt32(pAbstractATSRouteSeg.Segment.FC_Subtype) != Convert.ToInt32(aeroATSRouteSubtype.RNAV_Rte)))
                {
                    Priority = Priority + Math.Pow(2, 2);
                }
                else
                {
                    if ((Convert.ToString(pAbstractATSRouteSeg.Segment.FREQ_CLASS) == "B") && (Convert.ToInt32(pAbstractATSRouteSeg.Segment.FC_Subtype) != Convert.ToInt32(aeroATSRouteSubtype.RNAV_Rte)))
                    {
                        Priority = Priority + Math.Pow(2, 1);
                    }
                    else
                    {
                        if (Convert.ToInt32(pAbstractATSRouteSeg.Segment.FC_Subtype) == Convert.ToInt32(aeroATSRouteSubtype.RNAV_Rte))
                        {
                            Priority = Priority + Math.Pow(2, 0);
                        }
                    }
                }
                return Priority;
            }
            catch (Exception ex)
            {
                // An exception scores the segment 0, the lowest possible priority.
                Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                return 0;
            }

        }
    }
}
