using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using System.Windows.Forms;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using System.Data;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.Production.Aeronautical.Engine;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.esriSystem;


namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// Determines T flag and waypoint abbreviation updates for ATS routes.
    /// </summary>
    [ComVisible(true)]
    [Guid("2F232DAB-6B3B-4D6F-BFBF-5E8C719F023D")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ATSRouteTStatusUpdater : IDebugFileWriter
    {
        /// <summary>
        /// Updated T flags, keyed by route OID
        /// </summary>
        public Dictionary<Int32, Int32> m_oATSUpdtTFlagDict = new Dictionary<Int32, Int32>();
        /// <summary>
        /// Replacement abbreviation values for WPT1, keyed by route OID and filled by
        /// VerifyAbbritConsistency. Once an OID is present, later calls skip it, so the first value
        /// recorded for a route is the one kept.
        /// </summary>
        public Dictionary<Int32, Int32> m_oATSUpdtW1AbbrDict = new Dictionary<Int32, Int32>();
        /// <summary>
        /// Replacement abbreviation values for WPT2, keyed by route OID, with the same
        /// first-value-wins rule as the WPT1 dictionary.
        /// </summary>
        public Dictionary<Int32, Int32> m_oATSUpdtW2AbbrDict = new Dictionary<Int32, Int32>();

        /// <summary>
        /// Read and written only through the Debugger property; no other member of this class uses
        /// it.
        /// </summary>
        private ITraceDebugger m_pDebugger;

        /// <summary>
        /// Debugger
        /// </summary>
        public ITraceDebugger Debugger
        {
            get
            {
                // When no debugger is held, one aimed at the T status update log is made and held
                // before it is returned, so a caller always gets a debugger.
                AeroLogPaths.InitDebugFileLocation(ref this.m_pDebugger,
                    Resources.AeroUpdateTStatus);

                return this.m_pDebugger;
            }
            set
            {
                // This runs before the new value is stored, so a debugger made here is replaced
                // by the assigned one, which keeps its own log file.
                AeroLogPaths.InitDebugFileLocation(ref this.m_pDebugger,
                    Resources.AeroUpdateTStatus);

                this.m_pDebugger = value;
            }
        }

        /// <summary>
        /// This method checks abbreviations in WPT1 and WPT2 based
        /// on change status in UpdtTStatus
        /// </summary>
        /// <param name="pATSRoute">Route with updated TStatus</param>
        public void VerifyAbbritConsistency(ATSUpdtTStatusRow pATSRoute)
        {
            try
            {
                // The status is read once here and both checks below test this copy. When it holds
                // the zero value, both the WPT2 check and the WPT1 check run, and one call can add
                // entries to both dictionaries.
                aeroATS_MFAChangeFlag eUpdtTStatus = (aeroATS_MFAChangeFlag)pATSRoute.UpdtTStatus;

                // Check abbreviation in WPT2
                // If the T bar is at WPT1 and abbreviation in WPT2 has TOnly or InvertTOnly 
                // record a replacement abbreviation for WPT2
                if ((Int32)eUpdtTStatus == 0 ||
                        eUpdtTStatus == aeroATS_MFAChangeFlag.Wpt1)
                {
                    // A null WPT2 abbreviation is treated as None, which matches neither branch
                    // below, so nothing is recorded for it.
                    aeroATSWptAnnoAbbr eWptAbbr = Utilities.GetValueIsNull(pATSRoute.Wpt2AnnoAbbrIt) ?
                        aeroATSWptAnnoAbbr.None : pATSRoute.Wpt2AnnoAbbrIt;

                    if (eWptAbbr == aeroATSWptAnnoAbbr.TOnly)
                    {
                        // Only the first replacement for an OID is stored, and a repeat call for
                        // the same route leaves the earlier value in place. The T flag dictionary
                        // works the other way and is overwritten.
                        if (!this.m_oATSUpdtW2AbbrDict.ContainsKey(pATSRoute.OID))
                        {
                            this.m_oATSUpdtW2AbbrDict.Add(pATSRoute.OID, 0);
                        }
                    }
                    else if (eWptAbbr == aeroATSWptAnnoAbbr.InvertTOnly)
                    {
                        if (!this.m_oATSUpdtW2AbbrDict.ContainsKey(pATSRoute.OID))
                        {
                            // An InvertTOnly abbreviation is recorded with the value 4; a TOnly
                            // one, above, is recorded with 0.
                            this.m_oATSUpdtW2AbbrDict.Add(pATSRoute.OID, 4);
                        }
                    }
                }
                // Check abbreviation in WPT1
                // If the T bar is at WPT2 and abbreviation in WPT1 has TOnly or InvertTOnly 
                // record a replacement abbreviation for WPT1
                if ((Int32)eUpdtTStatus == 0 ||
                        eUpdtTStatus == aeroATS_MFAChangeFlag.Wpt2)
                {
                    // This check mirrors the WPT2 check for WPT1 and runs independently of it, on
                    // the same status copy taken at the start.
                    aeroATSWptAnnoAbbr eWptAbbr = Utilities.GetValueIsNull(pATSRoute.Wpt1AnnoAbbrIt) ?
                        aeroATSWptAnnoAbbr.None : pATSRoute.Wpt1AnnoAbbrIt;

                    if (eWptAbbr == aeroATSWptAnnoAbbr.TOnly)
                    {
                        if (!this.m_oATSUpdtW1AbbrDict.ContainsKey(pATSRoute.OID))
                        {
                            this.m_oATSUpdtW1AbbrDict.Add(pATSRoute.OID, 0);
                        }
                    }
                    else if (eWptAbbr == aeroATSWptAnnoAbbr.InvertTOnly)
                    {
                        if (!this.m_oATSUpdtW1AbbrDict.ContainsKey(pATSRoute.OID))
                        {
                            this.m_oATSUpdtW1AbbrDict.Add(pATSRoute.OID, 4);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are passed to the shared handler with this namespace; entries added
                // before the failure stay in the dictionaries.
                ESRI.Production.Engine.ExceptionHandler.HandleException(
                    typeof(ATSRouteTStatusUpdater).Namespace, ex);
            }
        }

        /// <summary>
        /// This method controls T bar updt.
        /// </summary>
        /// <param name="pATSRoute">Route with updated TStatus</param>
        /// <param name="sChartType">Chart type</param>
        /// <param name="oATSRouteList">ATS routes to compare with pATSRoute</param>
        public void SetATSRouteTFlag(ATSUpdtTStatusRow pATSRoute, String sChartType,
            List<ATSUpdtTStatusRow> oATSRouteList)
        {
            try
            {
                // The WPT2-end neighbour is found below. It must have the same ATSIdent and
                // another OID, touch this route's WPT2Key at either of its own ends, and have its
                // other end differ from this route's WPT1Key. For route A→B, segments B→C and C→B
                // qualify, but B→A, a reversed copy of the same segment, does not.
                ATSUpdtTStatusRow oPrevATSRoute = null;

                // Initialize Previous Route
                List<ATSUpdtTStatusRow> oPrevATSRouteList = oATSRouteList.Where(i =>
                    ((i.WPT1Key == pATSRoute.WPT2Key && i.WPT2Key != pATSRoute.WPT1Key) ||
                    (i.WPT2Key == pATSRoute.WPT2Key && i.WPT1Key != pATSRoute.WPT1Key)) &&
                    i.OID != pATSRoute.OID && i.ATSIdent == pATSRoute.ATSIdent).ToList();

                // If there are no routes attached to this route
                if (oPrevATSRouteList.Count <= 0)
                {   // Turn off the route because it has no other routes
                    // With no neighbour at the WPT2 end, a T there is dropped. Both becomes Wpt1,
                    // and Wpt2 and Null become None; None and Wpt1 are left as they are.
                    switch ((aeroATS_MFAChangeFlag)pATSRoute.UpdtTStatus)
                    {
                        case aeroATS_MFAChangeFlag.Both:
                            pATSRoute.UpdtTStatus = aeroATS_MFAChangeFlag.Wpt1;
                            break;
                        case aeroATS_MFAChangeFlag.Wpt2:
                            pATSRoute.UpdtTStatus = aeroATS_MFAChangeFlag.None;
                            break;
                        case aeroATS_MFAChangeFlag.Null:
                            pATSRoute.UpdtTStatus = aeroATS_MFAChangeFlag.None;
                            break;
                    }

                    // Update the dictionaries if there was a change
                    if (pATSRoute.UpdtTStatus != pATSRoute.TFlag)
                    {
                        // The dictionary is written only when the new status differs from TFlag.
                        // An existing entry is overwritten so that it holds the latest status, and
                        // no code here ever removes an entry.
                        if (!this.m_oATSUpdtTFlagDict.ContainsKey(pATSRoute.OID))
                        {
                            this.m_oATSUpdtTFlagDict.Add(pATSRoute.OID, (Int32)pATSRoute.UpdtTStatus);
                        }
                        else
                        {
                            this.m_oATSUpdtTFlagDict[pATSRoute.OID] = (Int32)pATSRoute.UpdtTStatus;
                        }
                    }
                }
                else
                {   // Figure out if this route needs a T
                    // Only the first matching neighbour, in the order of oATSRouteList, is
                    // compared; any others at this end are ignored by this call.
                    oPrevATSRoute = oPrevATSRouteList[0];

                    // Verify these routes if they have T's between them or not
                    if (RoutesNeedTsBetweenThem(pATSRoute, oPrevATSRoute, sChartType))
                    {   // Put T's whereever appropriate
                        // Both put and remove change the neighbour's UpdtTStatus and its
                        // dictionary entry as well as this route's, so the neighbour's later run
                        // starts from the changed value.
                        this.PutTsBetweenRoutes(pATSRoute, oPrevATSRoute);
                    }
                    else
                    {   // Turn off T's as necessary
                        this.RemoveTsBetweenRoutes(pATSRoute, oPrevATSRoute);
                    }
                }

                // Initialize Next Route
                ATSUpdtTStatusRow oNextATSRoute = null;
                // This mirrors the filter above for the WPT1 end and runs after the WPT2 end is
                // settled, starting from whatever status that step left. Example: a route with
                // Both and no neighbour at either end becomes Wpt1 above, then None below, and
                // None is what the dictionary ends up holding if TFlag differs.
                List<ATSUpdtTStatusRow> oNextATSRouteList = oATSRouteList.Where(i =>
                    ((i.WPT1Key == pATSRoute.WPT1Key && i.WPT2Key != pATSRoute.WPT2Key) ||
                    (i.WPT2Key == pATSRoute.WPT1Key && i.WPT1Key != pATSRoute.WPT2Key)) &&
                    i.OID != pATSRoute.OID && i.ATSIdent == pATSRoute.ATSIdent).ToList();

                // If there are no routes attached to this route
                if (oNextATSRouteList.Count <= 0)
                {   // Turn off the route because it has no other routes
                    // At an open WPT1 end, Both becomes Wpt2, and Wpt1 and Null become None; None
                    // and Wpt2 are kept.
                    switch ((aeroATS_MFAChangeFlag)pATSRoute.UpdtTStatus)
                    {
                        case aeroATS_MFAChangeFlag.Both:
                            pATSRoute.UpdtTStatus = aeroATS_MFAChangeFlag.Wpt2;
                            break;
                        case aeroATS_MFAChangeFlag.Wpt1:
                            pATSRoute.UpdtTStatus = aeroATS_MFAChangeFlag.None;
                            break;
                        case aeroATS_MFAChangeFlag.Null:
                            pATSRoute.UpdtTStatus = aeroATS_MFAChangeFlag.None;
                            break;
                    }

                    //Update the dictionaries if there was a change
                    if (pATSRoute.UpdtTStatus != pATSRoute.TFlag)
                    {
                        if (!this.m_oATSUpdtTFlagDict.ContainsKey(pATSRoute.OID))
                        {
                            this.m_oATSUpdtTFlagDict.Add(pATSRoute.OID, (Int32)pATSRoute.UpdtTStatus);
                        }
                        else
                        {
                            this.m_oATSUpdtTFlagDict[pATSRoute.OID] = (Int32)pATSRoute.UpdtTStatus;
                        }
                    }
                }
                else
                {   // Figure out if this route needs a T
                    // The same first-match rule applies as at the WPT2 end.
                    oNextATSRoute = oNextATSRouteList[0];

                    // Verify these routes if they have T's between them or not
                    if (RoutesNeedTsBetweenThem(pATSRoute, oNextATSRoute, sChartType))
                    {   // Put T's whereever appropriate
                        this.PutTsBetweenRoutes(pATSRoute, oNextATSRoute);
                    }
                    else
                    {   // Turn off T's as necessary
                        this.RemoveTsBetweenRoutes(pATSRoute, oNextATSRoute);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here can leave the WPT2 end already updated while the WPT1 end is not
                // yet processed.
                ESRI.Production.Engine.ExceptionHandler.HandleException(
                    typeof(ATSRouteTStatusUpdater).Namespace, ex);
            }
        }

        /// <summary>
        /// This method checks to see if two routes need T's between them based on the mid segment labels
        /// </summary>
        /// <param name="pFirstRoute">First route</param>
        /// <param name="pSecondRoute">Second route</param>
        /// <param name="sChartType">Chart type</param>
        /// <returns></returns>
        private Boolean RoutesNeedTsBetweenThem(ATSUpdtTStatusRow pFirstRoute, ATSUpdtTStatusRow pSecondRoute,
            String sChartType)
        {
            try
            {
                // Chart type "H" never counts as needing T's, so for it SetATSRouteTFlag always
                // takes the remove path.
                if (sChartType == "H") { return false; }

                Boolean bIsBelowUpper1;
                Boolean bIsBelowUpper2;
                Boolean bIsAboveLower1;
                Boolean bIsAboveLower2;

                // A new helper is created on each call, and the limits it reports as displayed are
                // what get compared, together with their "and below" and "and above" flags.
                ATSMidSegLabelHelper oMidSegLabelHelper = new ATSMidSegLabelHelper();

                // Get the upper and lower limits for both routes
                Int32 iUpper1 = oMidSegLabelHelper.GetDisplayedUpperLimit2(pFirstRoute, out bIsBelowUpper1);
                Int32 iUpper2 = oMidSegLabelHelper.GetDisplayedUpperLimit2(pSecondRoute, out bIsBelowUpper2);
                Int32 iLower1 = oMidSegLabelHelper.GetDisplayedLowerLimit2(pFirstRoute, out bIsAboveLower1);
                // ^ binds tighter than ||, so the first test below is true when exactly one route
                // has the flag on its upper limit, or exactly one has it on its lower limit.
                // Example: both uppers at 180 with only the first flagged gives true even though
                // the numbers match.
                Int32 iLower2 = oMidSegLabelHelper.GetDisplayedLowerLimit2(pSecondRoute, out bIsAboveLower2);

                // If one route is upper limit "and below" and other one is not, a T is needed
                if (bIsBelowUpper1 ^ bIsBelowUpper2 || bIsAboveLower1 ^ bIsAboveLower2) { return true; }

                // Or if the limits don't match between two routes, a T is needed.
                if (iUpper1 != iUpper2 || iLower1 != iLower2) { return true; }

                // This is reached only when both flag pairs agree and both numeric limits match,
                // for example both routes showing upper 180 and lower 50 with the same flags.
                return false;
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(
                    typeof(ATSRouteTStatusUpdater).Namespace, ex);

                // A failure counts as no T needed, so the caller then removes T's between the
                // pair.
                return false;
            }
        }

        /// <summary>
        /// This method analyzes between the two routes which ways a T can be put between them,
        /// then puts the T
        /// </summary>
        /// <param name="pFirstRoute">One of the routes</param>
        /// <param name="pSecondRoute">One of the routes</param>
        private void PutTsBetweenRoutes(ATSUpdtTStatusRow pFirstRoute, ATSUpdtTStatusRow pSecondRoute)
        {
            try
            {
                // Branches are tried in this order: shared WPT1, shared WPT2, then the two
                // end-to-start cases. A pair sharing both WPT1 and WPT2 takes the first branch.
                if (pFirstRoute.WPT1Key == pSecondRoute.WPT1Key)
                {
                    PutTsBetweenRoutesThatShareWpt1(pFirstRoute, pSecondRoute);
                }
                else if (pFirstRoute.WPT2Key == pSecondRoute.WPT2Key)
                {
                    PutTsBetweenRoutesThatShareWpt2(pFirstRoute, pSecondRoute);
                }
                else if (pSecondRoute.WPT2Key == pFirstRoute.WPT1Key)
                {
                    // The second route ends where the first starts, so the routes are swapped and
                    // this method runs again, meeting the pair in chain order.
                    PutTsBetweenRoutes(pSecondRoute, pFirstRoute);
                }
                else if (pFirstRoute.WPT2Key == pSecondRoute.WPT1Key)
                {
                    // When the first route's IsWpt2CoNavaid is set at the shared point, the pair
                    // is sent to RemoveTsBetweenRoutes instead of gaining T's.
                    if (pFirstRoute.IsWpt2CoNavaid)
                    {
                        RemoveTsBetweenRoutes(pFirstRoute, pSecondRoute);
                    }
                    else
                    {
                        // First route
                        switch ((aeroATS_MFAChangeFlag)pFirstRoute.UpdtTStatus)
                        {
                            // The first route gains a T at its WPT2 end: None becomes Wpt2 and
                            // Wpt1 becomes Both. A route already at Wpt2 or Both keeps its status,
                            // and Null is reset to None rather than given a T.
                            case aeroATS_MFAChangeFlag.None:
                                pFirstRoute.UpdtTStatus = aeroATS_MFAChangeFlag.Wpt2;
                                break;
                            case aeroATS_MFAChangeFlag.Wpt1:
                                pFirstRoute.UpdtTStatus = aeroATS_MFAChangeFlag.Both;
                                break;
                            case aeroATS_MFAChangeFlag.Null:
                                pFirstRoute.UpdtTStatus = aeroATS_MFAChangeFlag.None;
                                break;
                        }

                        // Update the dictionary
                        if (pFirstRoute.UpdtTStatus != pFirstRoute.TFlag)
                        {
                            // Same rule as in SetATSRouteTFlag: the entry is written only on a
                            // difference from TFlag, and an existing entry is overwritten.
                            if (!this.m_oATSUpdtTFlagDict.ContainsKey(pFirstRoute.OID))
                            {
                                this.m_oATSUpdtTFlagDict.Add(pFirstRoute.OID, (Int32)pFirstRoute.UpdtTStatus);
                            }
                            else
                            {
                                this.m_oATSUpdtTFlagDict[pFirstRoute.OID] = (Int32)pFirstRoute.UpdtTStatus;
                            }
                        }

                        // Second route
                        switch ((aeroATS_MFAChangeFlag)pSecondRoute.UpdtTStatus)
                        {
                            // The second route gains a T at its WPT1 end, where the first route
                            // ends. Example: Wpt2 becomes Both, keeping its existing T at the far
                            // end.
                            case aeroATS_MFAChangeFlag.None:
                                pSecondRoute.UpdtTStatus = aeroATS_MFAChangeFlag.Wpt1;
                                break;
                            case aeroATS_MFAChangeFlag.Wpt2:
                                pSecondRoute.UpdtTStatus = aeroATS_MFAChangeFlag.Both;
                                break;
                            case aeroATS_MFAChangeFlag.Null:
                                pSecondRoute.UpdtTStatus = aeroATS_MFAChangeFlag.None;
                                break;
                        }

                        // Update the dictionary
                        if (pSecondRoute.UpdtTStatus != pSecondRoute.TFlag)
                        {
                            if (!this.m_oATSUpdtTFlagDict.ContainsKey(pSecondRoute.OID))
                            {
                                this.m_oATSUpdtTFlagDict.Add(pSecondRoute.OID, (Int32)pSecondRoute.UpdtTStatus);
                            }
                            else
                            {
                                this.m_oATSUpdtTFlagDict[pSecondRoute.OID] = (Int32)pSecondRoute.UpdtTStatus;
                            }
                        }
                    }
                }
                else
                {
                    // Routes that share no waypoint key are left unchanged, and only a message is
                    // shown.
                    System.Windows.Forms.MessageBox.Show(Resources.RemoveTsBetweenRoutes);
                }
            }
            catch (Exception ex)
            {
                // Changes made to the first route before a failure are kept, even if the second
                // route was not reached.
                ESRI.Production.Engine.ExceptionHandler.HandleException(
                    typeof(ATSRouteTStatusUpdater).Namespace, ex);
            }
        }

        /// <summary>
        /// This method puts T's between two routes if they share WPT1 node
        /// </summary>
        /// <param name="pFirstRoute">One of the routes</param>
        /// <param name="pSecondRoute">One of the routes</param>
        private void PutTsBetweenRoutesThatShareWpt1(ATSUpdtTStatusRow pFirstRoute,
            ATSUpdtTStatusRow pSecondRoute)
        {
            try
            {
                // Only the first route's IsWpt1CoNavaid is checked. When it is set,
                // RemoveTsBetweenRoutes takes its shared-WPT1 branch for the same pair.
                if (pFirstRoute.IsWpt1CoNavaid)
                {
                    RemoveTsBetweenRoutes(pFirstRoute, pSecondRoute);
                }
                else
                {   // FIRST ROUTE
                    switch ((aeroATS_MFAChangeFlag)pFirstRoute.UpdtTStatus)
                    {
                        // Both routes meet at their WPT1 ends, so both use this table: None
                        // becomes Wpt1, Wpt2 becomes Both, Null becomes None, and Wpt1 or Both
                        // stay.
                        case aeroATS_MFAChangeFlag.None:
                            pFirstRoute.UpdtTStatus = aeroATS_MFAChangeFlag.Wpt1;
                            break;
                        case aeroATS_MFAChangeFlag.Wpt2:
                            pFirstRoute.UpdtTStatus = aeroATS_MFAChangeFlag.Both;
                            break;
                        case aeroATS_MFAChangeFlag.Null:
                            pFirstRoute.UpdtTStatus = aeroATS_MFAChangeFlag.None;
                            break;
                    }

                    // Update the dictionary
                    if (pFirstRoute.UpdtTStatus != pFirstRoute.TFlag)
                    {
                        if (!this.m_oATSUpdtTFlagDict.ContainsKey(pFirstRoute.OID))
                        {
                            this.m_oATSUpdtTFlagDict.Add(pFirstRoute.OID, (Int32)pFirstRoute.UpdtTStatus);
                        }
                        else
                        {
                            this.m_oATSUpdtTFlagDict[pFirstRoute.OID] = (Int32)pFirstRoute.UpdtTStatus;
                        }
                    }

                    // SECOND ROUTE
                    switch ((aeroATS_MFAChangeFlag)pSecondRoute.UpdtTStatus)
                    {
                        // Example: a second route at Wpt2 becomes Both, keeping its T at the
                        // unshared end and adding one at the shared WPT1.
                        case aeroATS_MFAChangeFlag.None:
                            pSecondRoute.UpdtTStatus = aeroATS_MFAChangeFlag.Wpt1;
                            break;
                        case aeroATS_MFAChangeFlag.Wpt2:
                            pSecondRoute.UpdtTStatus = aeroATS_MFAChangeFlag.Both;
                            break;
                        case aeroATS_MFAChangeFlag.Null:
                            pSecondRoute.UpdtTStatus = aeroATS_MFAChangeFlag.None;
                            break;
                    }

                    // Update the dictionary
                    if (pSecondRoute.UpdtTStatus != pSecondRoute.TFlag)
                    {
                        if (!this.m_oATSUpdtTFlagDict.ContainsKey(pSecondRoute.OID))
                        {
                            this.m_oATSUpdtTFlagDict.Add(pSecondRoute.OID, (Int32)pSecondRoute.UpdtTStatus);
                        }
                        else
                        {
                            this.m_oATSUpdtTFlagDict[pSecondRoute.OID] = (Int32)pSecondRoute.UpdtTStatus;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure after the first route's update leaves that update and its dictionary
                // entry in place.
                ESRI.Production.Engine.ExceptionHandler.HandleException(
                    typeof(ATSRouteTStatusUpdater).Namespace, ex);
            }
        }

        /// <summary>
        /// This method puts T's between two routes if they share WPT2 node
        /// </summary>
        /// <param name="pFirstRoute">One of the routes</param>
        /// <param name="pSecondRoute">One of the routes</param>
        private void PutTsBetweenRoutesThatShareWpt2(ATSUpdtTStatusRow pFirstRoute, 
            ATSUpdtTStatusRow pSecondRoute)
        {
            try
            {
                // Only the first route's IsWpt2CoNavaid is checked. When it is set,
                // RemoveTsBetweenRoutes takes its shared-WPT2 branch for the same pair.
                if (pFirstRoute.IsWpt2CoNavaid)
                {
                    RemoveTsBetweenRoutes(pFirstRoute, pSecondRoute);
                }
                else
                {   // FIRST ROUTE
                    switch ((aeroATS_MFAChangeFlag)pFirstRoute.UpdtTStatus)
                    {
                        // Both routes meet at their WPT2 ends and gain a T there: None becomes
                        // Wpt2, Wpt1 becomes Both, Null becomes None.
                        case aeroATS_MFAChangeFlag.None:
                            pFirstRoute.UpdtTStatus = aeroATS_MFAChangeFlag.Wpt2;
                            break;
                        case aeroATS_MFAChangeFlag.Wpt1:
                            pFirstRoute.UpdtTStatus = aeroATS_MFAChangeFlag.Both;
                            break;
                        case aeroATS_MFAChangeFlag.Null:
                            pFirstRoute.UpdtTStatus = aeroATS_MFAChangeFlag.None;
                            break;
                    }

                    // Update the dictionary
                    if (pFirstRoute.UpdtTStatus != pFirstRoute.TFlag)
                    {
                        if (!this.m_oATSUpdtTFlagDict.ContainsKey(pFirstRoute.OID))
                        {
                            this.m_oATSUpdtTFlagDict.Add(pFirstRoute.OID, (Int32)pFirstRoute.UpdtTStatus);
                        }
                        else
                        {
                            this.m_oATSUpdtTFlagDict[pFirstRoute.OID] = (Int32)pFirstRoute.UpdtTStatus;
                        }
                    }

                    // SECOND ROUTE
                    switch ((aeroATS_MFAChangeFlag)pSecondRoute.UpdtTStatus)
                    {
                        // Example: a second route at Wpt1 becomes Both; one already at Wpt2 or
                        // Both is unchanged.
                        case aeroATS_MFAChangeFlag.None:
                            pSecondRoute.UpdtTStatus = aeroATS_MFAChangeFlag.Wpt2;
                            break;
                        case aeroATS_MFAChangeFlag.Wpt1:
                            pSecondRoute.UpdtTStatus = aeroATS_MFAChangeFlag.Both;
                            break;
                        case aeroATS_MFAChangeFlag.Null:
                            pSecondRoute.UpdtTStatus = aeroATS_MFAChangeFlag.None;
                            break;
                    }

                    // Update the dictionary
                    if (pSecondRoute.UpdtTStatus != pSecondRoute.TFlag)
                    {
                        if (!this.m_oATSUpdtTFlagDict.ContainsKey(pSecondRoute.OID))
                        {
                            this.m_oATSUpdtTFlagDict.Add(pSecondRoute.OID, (Int32)pSecondRoute.UpdtTStatus);
                        }
                        else
                        {
                            this.m_oATSUpdtTFlagDict[pSecondRoute.OID] = (Int32)pSecondRoute.UpdtTStatus;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure after the first route's update leaves that update in place.
                ESRI.Production.Engine.ExceptionHandler.HandleException(
                    typeof(ATSRouteTStatusUpdater).Namespace, ex);
            }
        }

        /// <summary>
        /// This method analyzes between the two routes which ways a T must be fixed between them,
        /// then removes the T's
        /// </summary>
        /// <param name="pFirstRoute">One of the routes</param>
        /// <param name="pSecondRoute">One of the routes</param>
        private void RemoveTsBetweenRoutes(ATSUpdtTStatusRow pFirstRoute, ATSUpdtTStatusRow pSecondRoute)
        {
            try
            {   // FIRST ROUTE
                // Branches follow the same order as PutTsBetweenRoutes. Only statuses with a T at
                // the shared point change, so a route without one there keeps its status, apart
                // from Null becoming None.
                if (pFirstRoute.WPT1Key == pSecondRoute.WPT1Key)
                {
                    switch ((aeroATS_MFAChangeFlag)pFirstRoute.UpdtTStatus)
                    {
                        // Sharing WPT1, each route drops its T there: Both becomes Wpt2, keeping
                        // the far-end T, and Wpt1 becomes None.
                        case aeroATS_MFAChangeFlag.Both:
                            pFirstRoute.UpdtTStatus = aeroATS_MFAChangeFlag.Wpt2;
                            break;
                        case aeroATS_MFAChangeFlag.Wpt1:
                            pFirstRoute.UpdtTStatus = aeroATS_MFAChangeFlag.None;
                            break;
                        case aeroATS_MFAChangeFlag.Null:
                            pFirstRoute.UpdtTStatus = aeroATS_MFAChangeFlag.None;
                            break;
                    }

                    // Update the dictionary
                    if (pFirstRoute.UpdtTStatus != pFirstRoute.TFlag)
                    {
                        if (!this.m_oATSUpdtTFlagDict.ContainsKey(pFirstRoute.OID))
                        {
                            this.m_oATSUpdtTFlagDict.Add(pFirstRoute.OID, (Int32)pFirstRoute.UpdtTStatus);
                        }
                        else
                        {
                            this.m_oATSUpdtTFlagDict[pFirstRoute.OID] = (Int32)pFirstRoute.UpdtTStatus;
                        }
                    }

                    // SECOND ROUTE
                    switch ((aeroATS_MFAChangeFlag)pSecondRoute.UpdtTStatus)
                    {
                        // Same table as the first route, since the second also meets at its WPT1
                        // end.
                        case aeroATS_MFAChangeFlag.Both:
                            pSecondRoute.UpdtTStatus = aeroATS_MFAChangeFlag.Wpt2;
                            break;
                        case aeroATS_MFAChangeFlag.Wpt1:
                            pSecondRoute.UpdtTStatus = aeroATS_MFAChangeFlag.None;
                            break;
                        case aeroATS_MFAChangeFlag.Null:
                            pSecondRoute.UpdtTStatus = aeroATS_MFAChangeFlag.None;
                            break;
                    }

                    // Update the dictionary
                    if (pSecondRoute.UpdtTStatus != pSecondRoute.TFlag)
                    {
                        if (!this.m_oATSUpdtTFlagDict.ContainsKey(pSecondRoute.OID))
                        {
                            this.m_oATSUpdtTFlagDict.Add(pSecondRoute.OID, (Int32)pSecondRoute.UpdtTStatus);
                        }
                        else
                        {
                            this.m_oATSUpdtTFlagDict[pSecondRoute.OID] = (Int32)pSecondRoute.UpdtTStatus;
                        }
                    }
                }
                else if (pFirstRoute.WPT2Key == pSecondRoute.WPT2Key)
                {
                    // FIRST ROUTE
                    switch ((aeroATS_MFAChangeFlag)pFirstRoute.UpdtTStatus)
                    {
                        // Sharing WPT2, each route drops its WPT2 T: Both becomes Wpt1 and Wpt2
                        // becomes None.
                        case aeroATS_MFAChangeFlag.Both:
                            pFirstRoute.UpdtTStatus = aeroATS_MFAChangeFlag.Wpt1;
                            break;
                        case aeroATS_MFAChangeFlag.Wpt2:
                            pFirstRoute.UpdtTStatus = aeroATS_MFAChangeFlag.None;
                            break;
                        case aeroATS_MFAChangeFlag.Null:
                            pFirstRoute.UpdtTStatus = aeroATS_MFAChangeFlag.None;
                            break;
                    }

                    // Update the dictionary
                    if (pFirstRoute.UpdtTStatus != pFirstRoute.TFlag)
                    {
                        if (!this.m_oATSUpdtTFlagDict.ContainsKey(pFirstRoute.OID))
                        {
                            this.m_oATSUpdtTFlagDict.Add(pFirstRoute.OID, (Int32)pFirstRoute.UpdtTStatus);
                        }
                        else
                        {
                            this.m_oATSUpdtTFlagDict[pFirstRoute.OID] = (Int32)pFirstRoute.UpdtTStatus;
                        }
                    }

                    // SECOND ROUTE
                    switch ((aeroATS_MFAChangeFlag)pSecondRoute.UpdtTStatus)
                    {
                        // Same table as the first route, since the second also meets at its WPT2
                        // end.
                        case aeroATS_MFAChangeFlag.Both:
                            pSecondRoute.UpdtTStatus = aeroATS_MFAChangeFlag.Wpt1;
                            break;
                        case aeroATS_MFAChangeFlag.Wpt2:
                            pSecondRoute.UpdtTStatus = aeroATS_MFAChangeFlag.None;
                            break;
                        case aeroATS_MFAChangeFlag.Null:
                            pSecondRoute.UpdtTStatus = aeroATS_MFAChangeFlag.None;
                            break;
                    }

                    // Update the dictionary
                    if (pSecondRoute.UpdtTStatus != pSecondRoute.TFlag)
                    {
                        if (!this.m_oATSUpdtTFlagDict.ContainsKey(pSecondRoute.OID))
                        {
                            this.m_oATSUpdtTFlagDict.Add(pSecondRoute.OID, (Int32)pSecondRoute.UpdtTStatus);
                        }
                        else
                        {
                            this.m_oATSUpdtTFlagDict[pSecondRoute.OID] = (Int32)pSecondRoute.UpdtTStatus;
                        }
                    }
                }
                else if (pSecondRoute.WPT2Key == pFirstRoute.WPT1Key)
                {
                    // The routes are swapped as in PutTsBetweenRoutes, so the chained case below
                    // sees them in chain order.
                    RemoveTsBetweenRoutes(pSecondRoute, pFirstRoute);
                }
                else if (pFirstRoute.WPT2Key == pSecondRoute.WPT1Key)
                {
                    // FIRST ROUTE
                    switch ((aeroATS_MFAChangeFlag)pFirstRoute.UpdtTStatus)
                    {
                        // The first route drops its T at WPT2, where it meets the second route.
                        // Example: Both becomes Wpt1.
                        case aeroATS_MFAChangeFlag.Both:
                            pFirstRoute.UpdtTStatus = aeroATS_MFAChangeFlag.Wpt1;
                            break;
                        case aeroATS_MFAChangeFlag.Wpt2:
                            pFirstRoute.UpdtTStatus = aeroATS_MFAChangeFlag.None;
                            break;
                        case aeroATS_MFAChangeFlag.Null:
                            pFirstRoute.UpdtTStatus = aeroATS_MFAChangeFlag.None;
                            break;
                    }

                    // Update the dictionary
                    if (pFirstRoute.UpdtTStatus != pFirstRoute.TFlag)
                    {
                        if (!this.m_oATSUpdtTFlagDict.ContainsKey(pFirstRoute.OID))
                        {
                            this.m_oATSUpdtTFlagDict.Add(pFirstRoute.OID, (Int32)pFirstRoute.UpdtTStatus);
                        }
                        else
                        {
                            this.m_oATSUpdtTFlagDict[pFirstRoute.OID] = (Int32)pFirstRoute.UpdtTStatus;
                        }
                    }

                    // SECOND ROUTE
                    switch ((aeroATS_MFAChangeFlag)pSecondRoute.UpdtTStatus)
                    {
                        // The second route drops its T at WPT1, where the first route ends.
                        // Example: Both becomes Wpt2, keeping the T at its far end.
                        case aeroATS_MFAChangeFlag.Both:
                            pSecondRoute.UpdtTStatus = aeroATS_MFAChangeFlag.Wpt2;
                            break;
                        case aeroATS_MFAChangeFlag.Wpt1:
                            pSecondRoute.UpdtTStatus = aeroATS_MFAChangeFlag.None;
                            break;
                        case aeroATS_MFAChangeFlag.Null:
                            pSecondRoute.UpdtTStatus = aeroATS_MFAChangeFlag.None;
                            break;
                    }

                    // Update the dictionary
                    if (pSecondRoute.UpdtTStatus != pSecondRoute.TFlag)
                    {
                        if (!this.m_oATSUpdtTFlagDict.ContainsKey(pSecondRoute.OID))
                        {
                            this.m_oATSUpdtTFlagDict.Add(pSecondRoute.OID, (Int32)pSecondRoute.UpdtTStatus);
                        }
                        else
                        {
                            this.m_oATSUpdtTFlagDict[pSecondRoute.OID] = (Int32)pSecondRoute.UpdtTStatus;
                        }
                    }
                }
                else
                {
                    // With no shared key, nothing changes and an error message box is shown.
                    MessageBox.Show(Resources.RemoveTsBetweenRoutes,
                        Resources.NotFindTFlagField,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                // A failure midway can leave the first route changed while the second is not.
                ESRI.Production.Engine.ExceptionHandler.HandleException(
                    typeof(ATSRouteTStatusUpdater).Namespace, ex);
            }
        }
    }
}
