/*
 * Reads one waypoint feature into a read-only object and tests whether it belongs on a chart of a
 * given type. The constructor copies attributes through the caller's field-name-to-index
 * dictionary and WorkspaceUtilities.GetValue, rewrites one secondary bearing value, and derives
 * two flags from the subtype. IsValidWaypoint compares the stored usage code with a chart type
 * code.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Aviation.WelreTo
{
    public class WayPointFC
    {
        public int ObjectID { get; private set; }
        public aeroWaypointsSubtype FCSubtype { get; private set; }
        public string ClientKey { get; private set; }
        public string WayPointIdent { get; private set; }
        public string UsageCode { get; private set; }
        public string FreqClass { get; private set; }
        public string MapID { get; private set; }
        public int MasterOID { get; private set; }
        public string SecNavKey { get; private set; }
        public string SecNavIdent { get; private set; }
        public string SecNavBearing { get; private set; }
        public double SecNavDistance { get; private set; }
        public string NavFlagKey { get; private set; }
        /// <summary>
        /// Collocated and IsMileageBreakdown are derived from FCSubtype, not read from fields.
        /// </summary>
        public bool Collocated { get; private set; }
        public bool IsMileageBreakdown { get; private set; }
        public DateTime WayPointLastUpdate { get; private set; }
        public IGeometry Geometry { get; private set; }

        /// <summary>
        /// Is WayPoint Valid for the associated chart type false means the waypoint is not valid.
        /// B is a valid usage code for both high and low charts.
        /// </summary>
        /// <param name="sChartType"></param>
        /// <returns></returns>
        public bool IsValidWaypoint(string sChartType)
        {
            // This follows the same rule as NavaidFC.IsValidNavaid. "B" charts take any waypoint,
            // while "L" and "H" need a matching usage code or "B". Any other chart type, null
            // included, gives false. Example: UsageCode "B" is valid on all three chart types, and
            // UsageCode "L" only on "L" and "B".
            switch (sChartType)
            {
                case "B":
                    {
                        return true;
                    }
                case "L":
                    {
                        if (this.UsageCode == "B" || this.UsageCode == "L")
                            return true;
                        break;
                    }
                case "H":
                    {
                        if (this.UsageCode == "B" || this.UsageCode == "H")
                            return true;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            return false;
        }

        /// <summary>
        /// Each field name below must be a dictionary key, or the indexer throws
        /// KeyNotFoundException partway through construction.
        /// </summary>
        public WayPointFC(IFeature ipFeature, Dictionary<string, int> ipFieldIndexDictionary)
        {
            this.ObjectID = ipFeature.OID;
            this.ClientKey = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["client_key"], string.Empty);
            this.FCSubtype = WorkspaceUtilities.GetValue<aeroWaypointsSubtype>(ipFeature, ipFieldIndexDictionary["fc_subtype"], 0);
            this.WayPointIdent = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["wpt_ident"], string.Empty);
            this.UsageCode = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["usage_code"], string.Empty);
            this.FreqClass = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["freq_class"], string.Empty);
            this.MapID = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["MAPID"], string.Empty);
            // MasterOID is given -1 as its fallback, not the 0 used for the other integer fields
            // in these wrappers.
            this.MasterOID = WorkspaceUtilities.GetValue<int>(ipFeature, ipFieldIndexDictionary["MasterOID"], -1);
            this.SecNavKey = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["secondary_nav_key"], string.Empty);
            this.SecNavIdent = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["secondary_nav_ident"], string.Empty);
            this.SecNavBearing = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["secondary_nav_bearing"], string.Empty);
            // A bearing of "000" is stored as "360". Only that exact string is changed, so "0" or
            // "360" pass through unchanged.
            this.SecNavBearing = (this.SecNavBearing == "000") ? "360" : this.SecNavBearing;
            // The distance is read as a double with fallback -99999, so code reading
            // SecNavDistance sees that value, not 0, whenever GetValue falls back.
            this.SecNavDistance = WorkspaceUtilities.GetValue<double>(ipFeature, ipFieldIndexDictionary["secondary_nav_distance"], -99999d);
            this.NavFlagKey = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["NavFlagKey"], string.Empty);
            this.WayPointLastUpdate = WorkspaceUtilities.GetValue<DateTime>(ipFeature, ipFieldIndexDictionary["LastUpdate"], new DateTime());
            // Collocated is true only for the CompRepPt, RNAV_FlyBy_Wpt and RNAV_FlyOver_Wpt
            // subtypes. These two flags read FCSubtype, so they must stay after its assignment.
            this.Collocated = (this.FCSubtype == aeroWaypointsSubtype.CompRepPt || this.FCSubtype == aeroWaypointsSubtype.RNAV_FlyBy_Wpt || this.FCSubtype == aeroWaypointsSubtype.RNAV_FlyOver_Wpt);
            this.IsMileageBreakdown = (this.FCSubtype == aeroWaypointsSubtype.MileageBreakdown);
            this.Geometry = ipFeature.ShapeCopy;
        }
    }
}
