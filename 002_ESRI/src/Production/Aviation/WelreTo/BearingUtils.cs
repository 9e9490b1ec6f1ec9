/*
 * Decides which bearing annotations on ATS route segments should be hidden or shown, and which
 * waypoint annotation abbreviations should change, by comparing each segment with its neighbouring
 * segments along the same route. HideBearingsForConsecutiveRoutes groups the input rows by
 * ATSIdent and runs two passes on each group in order: RemoveExtraBearingsFromRoute, then
 * VerifyBearingOnEachSideOfWaypoint. Each pass locates neighbours through shared waypoint keys and
 * compares bearings through AbstractATSRouteSeg. Results are not written to the feature classes
 * here. They accumulate in the three public fields, which are never cleared in this class, so
 * repeated calls on one instance keep adding to them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using System.Windows.Forms;

namespace ESRI.Production.Aviation.WelreTo
{
    
    [System.Runtime.InteropServices.ComVisible(true),
    System.Runtime.InteropServices.Guid("3B92B1D2-D59D-4BC8-89FE-F6AB058249FE"),
    System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    
    public class BearingUtils
    {
        public const string ATS_ROUTES_FC_NAME = "ATSRoutes";
        /// <summary>
        /// Pending attribute changes keyed by segment OID, then by field name ("Wpt1AnnoAbbrIt" or
        /// "Wpt2AnnoAbbrIt"), holding the integer value of an aeroATSWptAnnoAbbr; AddToDictionary
        /// lets a later write to the same OID and field replace an earlier one.
        /// </summary>
        public Dictionary<int, Dictionary<string, int>> m_oATSAnnoHiderDict = new Dictionary<int, Dictionary<string, int>>();
        /// <summary>
        /// Bearing annotation rows to be made visible; rows are added without a duplicate check, so
        /// the same row can appear more than once from either pass.
        /// </summary>
        public List<BearingAnnoRow> m_oVisibleBearingAnnoList = new List<BearingAnnoRow>();
        /// <summary>
        /// Bearing annotation rows to be hidden, filled only by RemoveExtraBearingsFromRoute when a
        /// segment's bearing repeats its neighbour's.
        /// </summary>
        public List<BearingAnnoRow> m_oHiddenBearingAnnoList = new List<BearingAnnoRow>();

        /// <summary>
        /// Processes each distinct ATSIdent in the list once, running both passes on all rows that
        /// share that ident; oBearingAnnoList supplies the bearing rows that are related to
        /// segments.
        /// </summary>
        public void HideBearingsForConsecutiveRoutes(List<ATSAnnoHiderRow> pRoutesToProcess, IFeatureClass pWpt1AnnoFC, IFeatureClass pWpt2AnnoFC, List<BearingAnnoRow> oBearingAnnoList, ITrackCancel pTrackCancel = null)
        {
            IStepProgressor pStepProgressor = null;
            ATSAnnoHiderRow pATSRoute = null;
            int iCurTabIdx = 0;
            List<ATSAnnoHiderRow> oSortedRows = new List<ATSAnnoHiderRow>();

            try
            {
                // A default CancelTracker lets the loop call Continue() either way; the progress
                // dialog is set up only when the caller supplies an IStepProgressor.
                if (pTrackCancel == null)
                    pTrackCancel = new CancelTracker();
                else if (pTrackCancel.Progressor != null && pTrackCancel.Progressor is IStepProgressor)
                {
                    pStepProgressor = (IStepProgressor)pTrackCancel.Progressor;
                    modPublicUtils.InitProgDialog(pStepProgressor, "", pRoutesToProcess.Count);
                    pStepProgressor.Message = global::ESRI.Production.Aviation.WelreTo.Properties.Resources.HidingConBearing;
                }

                pTrackCancel.Reset();

                string sLastATSIdent = string.Empty;

                // An empty list throws here; the catch handles it, and no route is processed.
                pATSRoute = pRoutesToProcess[0];

                if (pATSRoute != null)
                    sLastATSIdent = pATSRoute.ATSIdent;

                System.Collections.Generic.List<string> oProcessedATSRoutes = new List<string>();

                iCurTabIdx = 1;

                // pATSRoute trails the index by one row. For idents [A, A, B], the first pass
                // handles row 0 and processes group A (rows 0 and 1), the second pass skips row 1
                // because A is already done, and row 2 (B) is left for the block after the loop.
                while (iCurTabIdx < pRoutesToProcess.Count && pTrackCancel.Continue() == true)
                {
                    if (!oProcessedATSRoutes.Contains(pATSRoute.ATSIdent))
                    {
                        // Selects every row with the same ident anywhere in the list, so rows of
                        // one route do not have to be adjacent.
                        oSortedRows = pRoutesToProcess.ToList<ATSAnnoHiderRow>().Where(oATSRow => oATSRow.ATSIdent == pATSRoute.ATSIdent).ToList<ATSAnnoHiderRow>();

                        // Removal runs first because the verify pass reads the WPT1AbbrIt and
                        // WPT2AbbrIt values that removal may have set to TOnly.
                        RemoveExtraBearingsFromRoute(oSortedRows, pWpt1AnnoFC, pWpt2AnnoFC, oBearingAnnoList);
                        VerifyBearingOnEachSideOfWaypoint(oSortedRows, pWpt1AnnoFC, pWpt2AnnoFC, oBearingAnnoList);

                        // Recording the ident prevents the same group from being processed again
                        // when its rows reappear later in the list.
                        oProcessedATSRoutes.Add(pATSRoute.ATSIdent);

                        sLastATSIdent = StripTerminalLetter(pATSRoute.ATSIdent);

                        // The list is left holding only the current row.
                        oSortedRows.Clear();

                        oSortedRows.Add(pATSRoute);
                    }

                    pATSRoute = pRoutesToProcess[iCurTabIdx];

                    iCurTabIdx=iCurTabIdx + 1;
                }

                //Process last ATS Route Rows
                if (pTrackCancel.Continue() && pATSRoute != null && !oProcessedATSRoutes.Contains(pATSRoute.ATSIdent))
                {
                    // Handles the final row, which the loop assigns but never examines; a one-row
                    // list is processed only here.
                    oSortedRows = pRoutesToProcess.Where(oATSRow => oATSRow.ATSIdent == pATSRoute.ATSIdent).ToList<ATSAnnoHiderRow>();
                    RemoveExtraBearingsFromRoute(oSortedRows, pWpt1AnnoFC, pWpt2AnnoFC, oBearingAnnoList);
                    VerifyBearingOnEachSideOfWaypoint(oSortedRows, pWpt1AnnoFC, pWpt2AnnoFC, oBearingAnnoList);
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// For each segment, compares its waypoint bearing with the matching bearing on the
        /// neighbouring segment across the shared waypoint. A repeated bearing either turns the
        /// waypoint text into TOnly, when TFlag covers that end, or queues the bearing annotation
        /// for hiding. A differing bearing queues the annotation for showing.
        /// </summary>
        private void RemoveExtraBearingsFromRoute(List<ATSAnnoHiderRow> pATSRouteSegments, IFeatureClass pWpt1AnnoFC, IFeatureClass pWpt2AnnoFC, List<BearingAnnoRow> oBearingAnnoList)
        {
            ATSAnnoHiderRow pSegment = null;
            ATSAnnoHiderRow pPrevSegment = null;
            ATSAnnoHiderRow pNextSegment = null;
            BearingAnnoRow pWpt1Bearing = null;
            BearingAnnoRow pWpt2Bearing = null;

            int iCurIdx = 0;
            AbstractATSRouteSeg pABS = new AbstractATSRouteSeg();

            try
            {
                if ((pATSRouteSegments.Count()) == 0)
                    return;

                pSegment = pATSRouteSegments[0];

                if (pSegment != null)
                {
                    iCurIdx = 0;

                    while (iCurIdx < (pATSRouteSegments.Count()))
                    {
                        pSegment = pATSRouteSegments[iCurIdx];
                        // Neighbours are found by shared waypoint keys; either can be null at the
                        // start or end of the route, and that side is then skipped.
                        pPrevSegment = GetPreviousSegment(pSegment, pATSRouteSegments);
                        pNextSegment = GetNextSegment(pSegment, pATSRouteSegments);

                        // The bearing rows are matched by the annotation feature class alias name,
                        // one for the segment's WPT1 end and one for its WPT2 end.
                        pWpt1Bearing = modPublicUtils.GetRelatedBearingRow(pSegment, pWpt1AnnoFC.AliasName, oBearingAnnoList);
                        pWpt2Bearing = modPublicUtils.GetRelatedBearingRow(pSegment, pWpt2AnnoFC.AliasName, oBearingAnnoList);

                    // WPT1 SEGMENTS (First check if there is a previous segment)
                        if (pPrevSegment != null)
                        {
                            // Waypoints whose WPT1Desc1 is "V" or "N" are left as they are.
                            if (pSegment.WPT1Desc1 != "V" && pSegment.WPT1Desc1 != "N")
                            {
                                // The same pABS object is re-initialized for every comparison, so
                                // its Bearing1 and Bearing2 values always refer to the pair being
                                // compared at that moment.
                                pABS.Initialize(pSegment, pPrevSegment, pWpt1AnnoFC, pWpt2AnnoFC, oBearingAnnoList);

                                // Bearings match either as equal strings or, when
                                // Wpt1CoLocWithLowFreqNavaid is set, as reciprocals; for example,
                                // a WPT1Brg of "90" matches a Bearing1 of "270" through Flip180.
                                if ((pSegment.WPT1Brg.ToString() == pABS.Bearing1) 
                                    || (pABS.Wpt1CoLocWithLowFreqNavaid && Convert.ToString(pSegment.WPT1Brg) == Flip180(pABS.Bearing1)))
                                {
                                    //Hide wpt1 text also
                                    if (pSegment.TFlag == aeroATS_MFAChangeFlag.Both || 
                                        pSegment.TFlag == aeroATS_MFAChangeFlag.Wpt1)
                                    {
                                        // When TFlag covers this end, the waypoint text is reduced
                                        // to TOnly and recorded for the OID instead of hiding the
                                        // bearing annotation.
                                        pSegment.WPT1AbbrIt = aeroATSWptAnnoAbbr.TOnly;

                                        AddToDictionary(pSegment.OID, "Wpt1AnnoAbbrIt", Convert.ToInt32(aeroATSWptAnnoAbbr.TOnly));
                                    }
                                    else
                                    {
                                        // A bearing annotation is queued for hiding only if its
                                        // Show_It is not already No.
                                        if (pWpt1Bearing != null)
                                        {
                                            if (pWpt1Bearing.Show_It != aeroShowIt.No)
                                            {
                                                m_oHiddenBearingAnnoList.Add(pWpt1Bearing);
                                            }
                                        }//pWpt1Bearing Not null
                                    }
                                }
                                else //The bearings does not match - but lets verify it does not mean current bearing
                                {
                                    //REVERIFY IT HAS NOT BEEN VERIFIED Hidden
                                    if (pWpt1Bearing != null)
                                    {
                                        // Differing bearings queue the annotation for showing
                                        // unless Show_It is already Yes, so an annotation that an
                                        // earlier step left hidden is restored.
                                        if (pWpt1Bearing.Show_It != aeroShowIt.Yes)
                                            m_oVisibleBearingAnnoList.Add(pWpt1Bearing);
                                    }
                                }//pSegment.WPT1Brg does not match brgP1
                            }
                        }//pPrevSegment != null
                        
                        // WPT2 SEGMENTS (Now check if there is a next segment)
                        if (pNextSegment != null)
                        {
                            if (pSegment.WPT2Desc1 != "V" && pSegment.WPT2Desc1 != "N")
                            {
                                // This mirrors the WPT1 check for the segment's far end, comparing
                                // against the next segment's Bearing2.
                                pABS.Initialize(pSegment, pNextSegment, pWpt1AnnoFC, pWpt2AnnoFC, oBearingAnnoList);

                                if ((Convert.ToString(pSegment.WPT2Brg) == pABS.Bearing2) 
                                    || (pABS.Wpt2CoLocWithLowFreqNavaid && Convert.ToString(pSegment.WPT2Brg) == Flip180(pABS.Bearing2)))
                                {
                                    //Hide wpt2 text also
                                    if (pSegment.TFlag == aeroATS_MFAChangeFlag.Both || 
                                        pSegment.TFlag == aeroATS_MFAChangeFlag.Wpt2)
                                    {
                                        pSegment.WPT2AbbrIt = aeroATSWptAnnoAbbr.TOnly;

                                        AddToDictionary(pSegment.OID, "Wpt2AnnoAbbrIt", Convert.ToInt32(aeroATSWptAnnoAbbr.TOnly));
                                    }
                                    else
                                    {
                                        if (pWpt2Bearing != null)
                                        {
                                            if (pWpt2Bearing.Show_It != aeroShowIt.No)
                                            {
                                                m_oHiddenBearingAnnoList.Add(pWpt2Bearing);
                                            }
                                        }
                                    }
                                }//Bearings Match
                                else //Bearings don't match
                                {
                                    //REVERIFY IT HAS NOT BEEN VERIFIED Hidden
                                    if (pWpt2Bearing != null)
                                    {
                                        if (pWpt2Bearing.Show_It != aeroShowIt.Yes)
                                            m_oVisibleBearingAnnoList.Add(pWpt2Bearing);
                                    }
                                }//Bearings don't match
                            }
                        }//pNextSegment != null                        
                        iCurIdx = iCurIdx + 1;
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Inserts or replaces a single field value for an OID. For example, if OID 12 first
        /// receives Wpt1AnnoAbbrIt = TOnly during removal and the verify pass later writes another
        /// value for the same field, the later value is kept.
        /// </summary>
        private void AddToDictionary(int iOID, string sFieldName, int iValue)
        {
            Dictionary<string, int> oNewAnnoHiderChanges = null;

            if (m_oATSAnnoHiderDict.ContainsKey(iOID))
            {
                oNewAnnoHiderChanges = m_oATSAnnoHiderDict[iOID];

                if (oNewAnnoHiderChanges.ContainsKey(sFieldName))
                {
                    oNewAnnoHiderChanges[sFieldName] = iValue;
                }
                else
                {
                    oNewAnnoHiderChanges.Add(sFieldName, iValue);
                }
            }
            else
            {
                oNewAnnoHiderChanges = new Dictionary<string, int>();
                oNewAnnoHiderChanges.Add(sFieldName, iValue);
            }

            // Needed to store a newly created inner dictionary; for an existing OID it reassigns
            // the same object.
            m_oATSAnnoHiderDict[iOID] = oNewAnnoHiderChanges;

        }

        /// <summary>
        /// Returns the first other segment, in list order, that has this segment's WPT2Key at
        /// either end, or null if there is none. Matching either end finds neighbours stored in
        /// reverse orientation, and when several segments share the waypoint the earliest one in
        /// the list wins.
        /// </summary>
        private ATSAnnoHiderRow GetNextSegment(ATSAnnoHiderRow pSegment, List<ATSAnnoHiderRow> pATSRouteSegments)
        {
            ATSAnnoHiderRow pNextSegment = null;

            try
            {
                List<ATSAnnoHiderRow> oMatchingSegments = pATSRouteSegments.Where(i => 
                                                           (
                                                            (i.WPT1Key == pSegment.WPT2Key || i.WPT2Key == pSegment.WPT2Key) &&
                                                            i.OID != pSegment.OID)).ToList();

                if (oMatchingSegments.Count > 0)
                {
                    pNextSegment = oMatchingSegments[0];

                    return pNextSegment;
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
 

            return null;
        }

        /// <summary>
        /// This is the WPT1Key counterpart of GetNextSegment: it returns the first other segment
        /// touching this segment's start waypoint at either end, or null.
        /// </summary>
        private ATSAnnoHiderRow GetPreviousSegment(ATSAnnoHiderRow pSegment, List<ATSAnnoHiderRow> pATSRouteSegments)
        {
            

            try
            {
                List<ATSAnnoHiderRow> oMatchingSegments = pATSRouteSegments.Where(i => 
                                                           (
                                                            (i.WPT1Key == pSegment.WPT1Key || i.WPT2Key == pSegment.WPT1Key) &&
                                                            i.OID != pSegment.OID)).ToList();

                if (oMatchingSegments.Count > 0)
                {
                    return oMatchingSegments[0];
                }

            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return null;
        }

        /// <summary>
        /// Drops the last character when it is not a digit, so "A1B" becomes "A1" and "A12" stays
        /// "A12". An empty string returns null.
        /// </summary>
        private string StripTerminalLetter(string strIdent)
        {
            try
            {
                //Remove terminal letter - if the last digit is a letter
                if (strIdent != "")
                {
                    int iTerminal;
                    if (!int.TryParse(strIdent.Substring(strIdent.Length - 1), out iTerminal))
                        return strIdent.Substring(0, strIdent.Length -1);
                    else
                        return strIdent;
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return null;
        }


        /// <summary>
        /// Reconciles the two bearing annotations that meet at each shared waypoint. If one is
        /// shown and the other is not, the hidden one is queued for showing. Otherwise the waypoint
        /// text abbreviations are synchronized so that a TOnly value on one side yields to the
        /// other side's value.
        /// </summary>
        private void VerifyBearingOnEachSideOfWaypoint(List<ATSAnnoHiderRow> pATSRouteSegments, IFeatureClass pWpt1AnnoFC, IFeatureClass pWpt2AnnoFC, List<BearingAnnoRow> oBearingAnnoList)
        {
            ATSAnnoHiderRow pSegment = null;
            ATSAnnoHiderRow pWptSegment = null;
            BearingAnnoRow pClaimedBearingAnno = null;
            BearingAnnoRow pClaimedBearingAnno2 = null;
            int iWpt1AnnoVerifyIdx;
            int iWpt2AnnoVerifyIdx;
            int iIdx;
            AbstractATSRouteSeg pABS = new AbstractATSRouteSeg();
            AbstractATSRouteSeg pABS2 = new AbstractATSRouteSeg();

            try
            {
                if (pATSRouteSegments.Count() == 0)
                    return;

                pSegment = pATSRouteSegments[0];

                iWpt1AnnoVerifyIdx = pWpt1AnnoFC.Fields.FindField("ShowIt");
                iWpt2AnnoVerifyIdx = pWpt2AnnoFC.Fields.FindField("ShowIt");

                iIdx = 0;
                while (iIdx < pATSRouteSegments.Count())
                {
                    pSegment = pATSRouteSegments[iIdx];
                    // Forward side: this segment's WPT2 bearing annotation is compared with
                    // pABS.Bearing1Feature from the next segment.
                    pWptSegment = GetNextSegment(pSegment, pATSRouteSegments);

                    if (pWptSegment != null)
                    {
                        pABS.Initialize(pSegment, pWptSegment, pWpt1AnnoFC, pWpt2AnnoFC, oBearingAnnoList);
                        pClaimedBearingAnno = modPublicUtils.GetRelatedBearingRow(pSegment, pWpt2AnnoFC.AliasName, oBearingAnnoList);

                        //'Verify the bearing is on the waypoint that this segment starts at
                        if (pClaimedBearingAnno != null && pABS.Bearing1Feature != null)
                        {
                            bool bUpdateAbbr = true;

                            // If the claimed annotation is Yes and the other is No or Null, the
                            // other one is queued for showing. If the claimed annotation is No or
                            // Null and the other is Yes, the claimed one is queued. In both of
                            // those cases the abbreviations are left unchanged.
                            if (pClaimedBearingAnno.Show_It == aeroShowIt.Yes)
                            {
                                if ((pABS.Bearing1Feature.Show_It == aeroShowIt.No || pABS.Bearing1Feature.Show_It == aeroShowIt.Null))
                                {
                                    m_oVisibleBearingAnnoList.Add(pABS.Bearing1Feature);
                                    bUpdateAbbr = false;
                                }
                            }
                            else if (pClaimedBearingAnno.Show_It == aeroShowIt.No || pClaimedBearingAnno.Show_It == aeroShowIt.Null)
                            {
                                if ((pABS.Bearing1Feature.Show_It == aeroShowIt.Yes))
                                {
                                    m_oVisibleBearingAnnoList.Add(pClaimedBearingAnno);
                                    bUpdateAbbr = false;
                                }
                            }

                            // The abbreviations are synchronized only when both annotations agree
                            // or hold other Show_It values. If this end is TOnly and the
                            // neighbour's is not, this end takes the neighbour's value. If the
                            // neighbour is TOnly and this end is not, the neighbour takes this
                            // end's value.
                            if (bUpdateAbbr)
                            {
                                if (pSegment.WPT2AbbrIt == aeroATSWptAnnoAbbr.TOnly)
                                {
                                    if (pABS.Bearing1Abbr != aeroATSWptAnnoAbbr.TOnly)
                                    {
                                        pSegment.WPT2AbbrIt = pABS.Bearing1Abbr;
                                        AddToDictionary(pSegment.OID, "Wpt2AnnoAbbrIt", Convert.ToInt32(pABS.Bearing1Abbr));
                                    }

                                }
                                else
                                {
                                    if ((pABS.Bearing1Abbr == aeroATSWptAnnoAbbr.TOnly))
                                    {
                                        string sField = "";

                                        // Whether pABS.Segment's change goes to its Wpt2 field or
                                        // its Wpt1 field depends on IsWPT1WPT2Flipped, and the
                                        // change is recorded under pABS.Segment.OID.
                                        if (pABS.IsWPT1WPT2Flipped)
                                            sField = "Wpt2AnnoAbbrIt";
                                        else
                                            sField = "Wpt1AnnoAbbrIt";

                                        pABS.Bearing1Abbr = pSegment.WPT2AbbrIt;
                                        AddToDictionary(pABS.Segment.OID, sField, Convert.ToInt32(pSegment.WPT2AbbrIt));
                                        
                                    }
                                }
                            }
                        }
                    }

                    // Backward side: the mirror of the forward check, comparing this segment's
                    // WPT1 bearing annotation with pABS2.Bearing2Feature and synchronizing
                    // WPT1AbbrIt with Bearing2Abbr.
                    pWptSegment = GetPreviousSegment(pSegment, pATSRouteSegments);

                    if (pWptSegment != null)
                    {
                        pABS2.Initialize(pSegment, pWptSegment, pWpt1AnnoFC, pWpt2AnnoFC, oBearingAnnoList);
                        pClaimedBearingAnno2 = modPublicUtils.GetRelatedBearingRow(pSegment, pWpt1AnnoFC.AliasName, oBearingAnnoList);

                        if (pClaimedBearingAnno2 != null && pABS2.Bearing2Feature != null)
                        {
                            bool bUpdateAbbr = true;

                            if (pClaimedBearingAnno2.Show_It == aeroShowIt.Yes)
                            {
                                if ((pABS2.Bearing2Feature.Show_It == aeroShowIt.No || pABS2.Bearing2Feature.Show_It == aeroShowIt.Null))
                                {
                                    m_oVisibleBearingAnnoList.Add(pABS2.Bearing2Feature);
                                    bUpdateAbbr = false;
                                }
                            }
                            else if (pClaimedBearingAnno2.Show_It == aeroShowIt.No || pClaimedBearingAnno2.Show_It == aeroShowIt.Null)
                            {
                                if ((pABS2.Bearing2Feature.Show_It == aeroShowIt.Yes))
                                {
                                    m_oVisibleBearingAnnoList.Add(pClaimedBearingAnno2);
                                    bUpdateAbbr = false;
                                }
                            }

                            if (bUpdateAbbr)
                            {
                                if (pSegment.WPT1AbbrIt == aeroATSWptAnnoAbbr.TOnly)
                                {
                                    if (pABS2.Bearing2Abbr != aeroATSWptAnnoAbbr.TOnly)
                                    {
                                        pSegment.WPT1AbbrIt = pABS2.Bearing2Abbr;
                                        AddToDictionary(pSegment.OID, "Wpt1AnnoAbbrIt", Convert.ToInt32(pABS2.Bearing2Abbr));
                                    }
                                }
                                else
                                {
                                    if ((pABS2.Bearing2Abbr == aeroATSWptAnnoAbbr.TOnly))
                                    {
                                        string sField = "";

                                        // The field mapping is the reverse of the forward side:
                                        // when flipped the change goes to Wpt1AnnoAbbrIt, and
                                        // otherwise to Wpt2AnnoAbbrIt.
                                        if (pABS2.IsWPT1WPT2Flipped == true)
                                            sField = "Wpt1AnnoAbbrIt";
                                        else
                                            sField = "Wpt2AnnoAbbrIt";

                                        pABS2.Bearing2Abbr = pSegment.WPT1AbbrIt;
                                        AddToDictionary(pABS2.Segment.OID, sField, Convert.ToInt32(pSegment.WPT1AbbrIt));
                                    }
                                }
                            }
                        }
                    }

                    iIdx = iIdx + 1;
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Returns the reciprocal bearing as a string: "270" gives "90", "0" gives "180", and "180"
        /// gives "360" because 360 is not greater than 360. Text that is not an integer makes
        /// Int32.Parse throw, and the method returns null after the handler runs.
        /// </summary>
        private string Flip180(string sAngle)
        {
            Int32 iAngle;
            Int32 iNewAngle;
            try
            {
                iAngle = Int32.Parse(sAngle);

                if ((iAngle + 180) > 360)
                {
                    iNewAngle = iAngle - 180;
                    return Convert.ToString(iNewAngle);
                }
                else
                {
                    iNewAngle = iAngle + 180;
                    return Convert.ToString(iNewAngle);
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return null;
        }

    }
}
