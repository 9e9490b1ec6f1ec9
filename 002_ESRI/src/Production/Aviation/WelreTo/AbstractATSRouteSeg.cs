using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.Production.Engine;
using System.Reflection;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine;

namespace ESRI.Production.Aviation.WelreTo
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("0B2CB512-ED67-4B1A-A40C-D623D0A9B9C2")]
    [ComVisible(true)]
    public class AbstractATSRouteSeg
    {
        private enum Direction { East, West };

        private ATSAnnoHiderRow m_pBaseSegment;
        private ATSAnnoHiderRow m_pDefinedSegment;
        private IFeatureClass m_pBearing1FC;
        private IFeatureClass m_pBearing2FC;
        private Boolean m_bRoutesOverlap;
        private int m_lBearing1Index;
        private int m_lBearing2Index;
        private int m_lDirectionIndex;
        private int m_lWpt1Desc1Index;
        private int m_lWpt2Desc1Index;
        private int m_lWpt1AnnoAbbrIndex;
        private int m_lWpt2AnnoAbbrIndex;
        private int m_lWpt1KeyIndex;
        private int m_lWpt2KeyIndex;
        private int m_lTFlagIndex;

        /// <summary>
        /// Indicates if the first two waypoints of the segment should be in the reversed order.
        /// </summary>
        public bool IsWPT1WPT2Flipped { get; private set; }

        /// <summary>
        /// Bearing from WPT1 to WPT2 of the segment.
        /// Calculated as defined in IsWPT1WPT2Flipped.
        /// </summary>
        public string Bearing1 { get; private set; }

        /// <summary>
        /// Bearing from WPT2 to WPT1 of the segment.
        /// Calculated as defined in IsWPT1WPT2Flipped.
        /// </summary>
        public string Bearing2 { get; private set; }
        
        /// <summary>
        /// Related bearing feature for WPT1.
        /// Will be null if no bearings should be drawn (E or W).
        /// Calculated as defined in IsWPT1WPT2Flipped.
        /// </summary>
        public BearingAnnoRow Bearing1Feature { get; private set; }

        /// <summary>
        /// Related bearing feature for WPT2.
        /// Will be null if no bearings should be drawn (E or W).
        /// Calculated as defined in IsWPT1WPT2Flipped.
        /// </summary>
        public BearingAnnoRow Bearing2Feature { get; private set; }

        /// <summary>
        /// Annotation Abrreviation for WPT1.
        /// Will be one of: NONE/PARENTHESIS/WITHIN_PARENTHESIS based on the segment and route.
        /// Calculated as defined in IsWPT1WPT2Flipped.
        /// </summary>
        public aeroATSWptAnnoAbbr Bearing1Abbr { get; set; }

        /// <summary>
        /// Annotation Abrreviation for WPT2.
        /// Will be one of: NONE/PARENTHESIS/WITHIN_PARENTHESIS based on the segment and route.
        /// Calculated as defined in IsWPT1WPT2Flipped.
        /// </summary>
        public aeroATSWptAnnoAbbr Bearing2Abbr { get; set; }

        /// <summary>
        /// The Isshown flag of the bearing feature for WPT1.
        /// Will be false if no bearings should be drawn (E or W).        
        /// Calculated as defined in IsWPT1WPT2Flipped.
        /// </summary>
        public Boolean Bearing1IsShown { get; private set; }

        /// <summary>
        /// The Isshown flag of the bearing feature for WPT2.
        /// Will be false if no bearings should be drawn (E or W).        
        /// Calculated as defined in IsWPT1WPT2Flipped.
        /// </summary>
        public Boolean Bearing2IsShown { get; private set; }

        /// <summary>
        /// Indicates if WPT1 requires a "T" annotation.
        /// Calculated as defined in IsWPT1WPT2Flipped.
        /// </summary>
        public Boolean Bearing1HasT { get; private set; }

        /// <summary>
        /// Indicates if WPT2 requires a "T" annotation.
        /// Calculated as defined in IsWPT1WPT2Flipped.
        /// </summary>
        public Boolean Bearing2HasT { get; private set; }

        /// <summary>
        /// Indicates if WPT1 is collocated with a high frequency navaid.
        /// This is used for the "V" annotation.
        /// Calculated as defined in IsWPT1WPT2Flipped.
        /// </summary>
        public Boolean Wpt1CoLocWithHighFreqNavaid { get; private set; }

        /// <summary>
        /// Indicates if WPT2 is collocated with a high frequency navaid.
        /// This is used for the "V" annotation.
        /// Calculated as defined in IsWPT1WPT2Flipped.
        /// </summary>
        public Boolean Wpt2CoLocWithHighFreqNavaid { get; private set; }

        /// <summary>
        /// Indicates if WPT1 is collocated with a low frequency navaid.
        /// This is used for the "N" annotation.
        /// Calculated as defined in IsWPT1WPT2Flipped.
        /// </summary>
        public Boolean Wpt1CoLocWithLowFreqNavaid { get; private set; }

        /// <summary>
        /// Indicates if WPT2 is collocated with a low frequency navaid.
        /// This is used for the "N" annotation.
        /// Calculated as defined in IsWPT1WPT2Flipped.
        /// </summary>
        public Boolean Wpt2CoLocWithLowFreqNavaid { get; private set; }

        /// <summary>
        /// Indicates if WPT1 matches WPT2 of the segment to check against.
        /// </summary>
        public Boolean Wpt1MatchesWpt2 { get; private set; }

        /// <summary>
        /// Indicates if either waypoint of the segment matches either waypoint of the segment to check against.
        /// </summary>
        public Boolean RoutesShareWaypoint { get; private set; }

        /// <summary>
        /// Initializes the AbstractATSRouteSeg object.
        /// </summary>
        /// <param name="pDefineInRelationToSegment">The very first segment that defines the route.</param>
        /// <param name="pSegmentToDefine">The segment for which to define the output fields according to the rules.</param>
        /// <param name="pBearing1FC">Feature class that stores the bearings for WPT1.</param>
        /// <param name="pBearing2FC">Feature class that stores the bearings for WPT2.</param>
        /// <param name="oBearingAnnoList">List of the BearingAnnoRow objects searched for the related bearing features.</param>
        public void Initialize(ATSAnnoHiderRow pDefineInRelationToSegment, ATSAnnoHiderRow pSegmentToDefine, IFeatureClass pBearing1FC, IFeatureClass pBearing2FC, List<BearingAnnoRow> oBearingAnnoList)
        {
            try
            {

                // Both segments must be non-null before the overlap test below dereferences their
                // keys. Otherwise the exception is caught, and none of the outputs are set.
                m_pBaseSegment = pDefineInRelationToSegment;
                m_pDefinedSegment = pSegmentToDefine;

                m_pBearing1FC = pBearing1FC;
                m_pBearing2FC = pBearing2FC;

                // True only when both base waypoints appear among the defined segment's waypoints,
                // in either order. For example, base A→B and defined B→A overlap, but base A→B and
                // defined B→C do not.
                m_bRoutesOverlap = ((m_pBaseSegment.WPT1Key == m_pDefinedSegment.WPT1Key || m_pBaseSegment.WPT1Key == m_pDefinedSegment.WPT2Key)
                                    && (m_pBaseSegment.WPT2Key == m_pDefinedSegment.WPT1Key || m_pBaseSegment.WPT2Key == m_pDefinedSegment.WPT2Key));

                // Determine if this segment matches WPT1 so we can use that in calculations that follow.
                this.Wpt1MatchesWpt2 = this.Wpt1MatchesWpt2Internal();

                // This must run after Wpt1MatchesWpt2 is assigned, because
                // RoutesShareWaypointInternal reads that property rather than recomputing it.
                this.RoutesShareWaypoint = this.RoutesShareWaypointInternal();
                
                // Flip rule: when both waypoints coincide, or no waypoint is shared, the order
                // follows OverallDirection alone, so a segment running the opposite way to the
                // base is reversed. When exactly one waypoint is shared, the order follows the
                // join instead.
                if (m_bRoutesOverlap || RoutesShareWaypoint == false)
                {
                    // Given route overlap, the directions will be inherently be the same.
                    if (m_pBaseSegment.OverallDirection == m_pDefinedSegment.OverallDirection)
                    {
                        this.IsWPT1WPT2Flipped = false;
                    }
                    else
                    {
                        this.IsWPT1WPT2Flipped = true;
                    }
                }
                else
                {
                    // A shared waypoint that links WPT1 of one segment to WPT2 of the other is an
                    // end-to-end chain, so the stored order is kept. A match of WPT1 with WPT1 or
                    // WPT2 with WPT2 means the segment was digitized the other way and is
                    // reversed.
                    if (this.Wpt1MatchesWpt2)
                    {
                        this.IsWPT1WPT2Flipped = false;
                    }
                    else
                    {
                        this.IsWPT1WPT2Flipped = true;
                    }
                }

                if (!IsWPT1WPT2Flipped)
                {
                    // Related bearing rows are resolved by the feature class alias name, so both
                    // classes need distinct aliases for WPT1 and WPT2 to resolve to different
                    // rows.
                    this.Bearing1Feature = modPublicUtils.GetRelatedBearingRow(m_pDefinedSegment, m_pBearing1FC.AliasName, oBearingAnnoList);
                    this.Bearing2Feature = modPublicUtils.GetRelatedBearingRow(m_pDefinedSegment, m_pBearing2FC.AliasName, oBearingAnnoList);

                    this.Bearing1 = m_pDefinedSegment.WPT1Brg.ToString();
                    this.Bearing2 = m_pDefinedSegment.WPT2Brg.ToString();

                    this.Bearing1Abbr = m_pDefinedSegment.WPT1AbbrIt;
                    this.Bearing2Abbr = m_pDefinedSegment.WPT2AbbrIt;

                    // Both gives a "T" on each waypoint, while Wpt1 or Wpt2 gives a "T" on that
                    // waypoint only. Any other flag value leaves both false.
                    this.Bearing1HasT = m_pDefinedSegment.TFlag == aeroATS_MFAChangeFlag.Both || m_pDefinedSegment.TFlag == aeroATS_MFAChangeFlag.Wpt1;
                    this.Bearing2HasT = m_pDefinedSegment.TFlag == aeroATS_MFAChangeFlag.Both || m_pDefinedSegment.TFlag == aeroATS_MFAChangeFlag.Wpt2;

                    // Desc1 "V" sets the high-frequency flag and "N" sets the low-frequency flag.
                    // The comparison is exact and case-sensitive, and a null Desc1 yields false
                    // for both.
                    this.Wpt1CoLocWithHighFreqNavaid = m_pDefinedSegment.WPT1Desc1 == "V";
                    this.Wpt2CoLocWithHighFreqNavaid = m_pDefinedSegment.WPT2Desc1 == "V";

                    this.Wpt1CoLocWithLowFreqNavaid = m_pDefinedSegment.WPT1Desc1 == "N";
                    this.Wpt2CoLocWithLowFreqNavaid = m_pDefinedSegment.WPT2Desc1 == "N";
                }
                else
                {
                    // When reversed, every WPT1 output is taken from the WPT2 source and every
                    // WPT2 output from the WPT1 source. That includes the bearing feature class,
                    // so Bearing1Feature is looked up under the second class's alias.
                    this.Bearing1Feature = modPublicUtils.GetRelatedBearingRow(m_pDefinedSegment, m_pBearing2FC.AliasName, oBearingAnnoList);
                    this.Bearing2Feature = modPublicUtils.GetRelatedBearingRow(m_pDefinedSegment, m_pBearing1FC.AliasName, oBearingAnnoList);

                    this.Bearing1 = m_pDefinedSegment.WPT2Brg.ToString();
                    this.Bearing2 = m_pDefinedSegment.WPT1Brg.ToString();

                    this.Bearing1Abbr = m_pDefinedSegment.WPT2AbbrIt;
                    this.Bearing2Abbr = m_pDefinedSegment.WPT1AbbrIt;

                    // The T flag is swapped the same way: Wpt2 on the stored segment marks output
                    // waypoint 1. Both marks both waypoints regardless of the flip.
                    this.Bearing1HasT = m_pDefinedSegment.TFlag == aeroATS_MFAChangeFlag.Both || m_pDefinedSegment.TFlag == aeroATS_MFAChangeFlag.Wpt2;
                    this.Bearing2HasT = m_pDefinedSegment.TFlag == aeroATS_MFAChangeFlag.Both || m_pDefinedSegment.TFlag == aeroATS_MFAChangeFlag.Wpt1;

                    this.Wpt1CoLocWithHighFreqNavaid = m_pDefinedSegment.WPT2Desc1 == "V";
                    this.Wpt2CoLocWithHighFreqNavaid = m_pDefinedSegment.WPT1Desc1 == "V";

                    this.Wpt1CoLocWithLowFreqNavaid = m_pDefinedSegment.WPT2Desc1 == "N";
                    this.Wpt2CoLocWithLowFreqNavaid = m_pDefinedSegment.WPT1Desc1 == "N";
                }

                // A bearing counts as shown only when a related bearing row was found and its
                // Show_It is Yes. A missing row always gives false.
                this.Bearing1IsShown = ((this.Bearing1Feature != null) && (this.Bearing1Feature.Show_It == aeroShowIt.Yes));
                this.Bearing2IsShown = ((this.Bearing2Feature != null) && (this.Bearing2Feature.Show_It == aeroShowIt.Yes));
            }
            catch (Exception ex)
            {
                // Any failure is passed to the handler instead of being rethrown. Properties not
                // yet assigned at that point keep their earlier values, which are the defaults on
                // first use.
                ExceptionHandler.HandleException(MethodInfo.GetCurrentMethod().DeclaringType.Namespace, ex);
            }
        }
            
        /// <summary>
        /// Returns the specific row whose values are used for this calculation.
        /// Do not modify the property attributes of this row as it is used for other calculations.
        /// </summary>
        public ATSAnnoHiderRow Segment
        {
            // This is the same row object that was passed to Initialize, not a copy. Changes made
            // through it are seen by every other user of that row.
            get { return m_pDefinedSegment; }
        }

        /// <summary>
        /// Check if WPT1 matches WPT2 on any of the 2 segments.
        /// </summary>
        private Boolean Wpt1MatchesWpt2Internal()
        {
            try
            {
                // This is true if either cross pairing matches, WPT1 to WPT2 in either direction.
                // It is not limited to the defined segment's WPT1 as the name suggests.
                return (m_pBaseSegment.WPT1Key == m_pDefinedSegment.WPT2Key || m_pBaseSegment.WPT2Key == m_pDefinedSegment.WPT1Key);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(MethodInfo.GetCurrentMethod().DeclaringType.Namespace, ex);
            }
            // Reached only after a handled exception. A failed check therefore reads as no match.
            return false;
        }

        /// <summary>
        /// Check if some waypoints match between the 2 segments.
        /// These can either be "intersection points where 2 routes cross each other"
        /// OR
        /// "end-to-end waypoints where the last waypoint of the segment before is the same as the first waypoint of
        /// this segment."
        /// </summary>
        private Boolean RoutesShareWaypointInternal()
        {
            try
            {
                // Either match one segment's WPT1 with the other segment's WPT2 ("end-to-end" scenario)
                // OR match both segments' WPT1 or both segments' WPT2 ("intersection" scenario)
                return (Wpt1MatchesWpt2 || m_pBaseSegment.WPT1Key == m_pDefinedSegment.WPT1Key
                        || m_pBaseSegment.WPT2Key == m_pDefinedSegment.WPT2Key);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(MethodInfo.GetCurrentMethod().DeclaringType.Namespace, ex);
            }
            // Reached only after a handled exception, in which case the segments are treated as
            // sharing no waypoint.
            return false;
        }
    }
}
