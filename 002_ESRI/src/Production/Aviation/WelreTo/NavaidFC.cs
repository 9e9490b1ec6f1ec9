/*
 * Wraps one navaid feature as a read-only object and decides whether it belongs on a chart of a
 * given type. The constructor copies attributes through the caller's field-name-to-index
 * dictionary and WorkspaceUtilities.GetValue, and can also read a symbology rule from a separate
 * field index. IsValidNavaid then compares the stored usage code with a chart type code.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Aviation.WelreTo
{
    public class NavaidFC
    {
        public int ObjectID { get; private set; }
        public string ClientKey { get; private set; }
        public aeroNavaidsSubtype FCSubtype { get; private set; }
        public string NavIdent { get; private set; }
        public string UsageCode { get; private set; }
        public string Freq { get; private set; }
        public string MapID { get; private set; }
        public string Channel { get; private set; }
        public aeroSpecialExclusions SpecExclusion { get; private set; }
        public int Voice { get; private set; }
        public int OnRoute { get; private set; }
        public int SymbologyRuleID { get; private set; }
        public DateTime NavaidLastUpdate { get; private set; }
        public IGeometry Geometry { get; private set; }

        /// <summary>
        /// Is Navaid Valid for the associated chart type false means the Navaid is not valid.
        /// B is a valid usage code for both high and low charts.
        /// </summary>
        /// <param name="sChartType"></param>
        /// <returns></returns>
        public bool IsValidNavaid(string sChartType)
        {
            // Chart type "B" accepts any navaid whatever its usage code. "L" and "H" accept a
            // navaid whose usage code matches them or is "B". Any other chart type, including null
            // or lower case, falls through to false. Example: UsageCode "H" with chart "L" reaches
            // the break and returns false, while with chart "H" it returns true.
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
        /// Each field name below must be a key of the dictionary, or the indexer throws
        /// KeyNotFoundException. iSymbologyIndex is a field index, not a dictionary key, and its
        /// default of -1 means the rule is not read.
        /// </summary>
        public NavaidFC(IFeature ipFeature, Dictionary<string, int> ipFieldIndexDictionary, int iSymbologyIndex = -1)
        {
            this.ObjectID = ipFeature.OID;
            this.ClientKey = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["client_key"], string.Empty);
            this.FCSubtype = WorkspaceUtilities.GetValue<aeroNavaidsSubtype>(ipFeature, ipFieldIndexDictionary["fc_subtype"], 0);
            this.NavIdent = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["nav_ident"], string.Empty);
            this.UsageCode = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["usage_code"], string.Empty);
            this.Freq = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["freq"], string.Empty);
            this.MapID = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["MAPID"], string.Empty);
            this.Channel = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["channel"], string.Empty);
            this.SpecExclusion = WorkspaceUtilities.GetValue<aeroSpecialExclusions>(ipFeature, ipFieldIndexDictionary["special_exclusion"], 0);
            this.Voice = WorkspaceUtilities.GetValue<int>(ipFeature, ipFieldIndexDictionary["voice"], 0);
            // OnRoute comes from the "wpt_nav_flg" field as an int, with fallback 0.
            this.OnRoute = WorkspaceUtilities.GetValue<int>(ipFeature, ipFieldIndexDictionary["wpt_nav_flg"], 0);
            this.NavaidLastUpdate = WorkspaceUtilities.GetValue<DateTime>(ipFeature, ipFieldIndexDictionary["LastUpdate"], new DateTime());
            // Only exactly -1 skips the read and leaves SymbologyRuleID at -1. Any other value,
            // including other negatives, is passed to GetValue as a field index with fallback 0.
            // SUAFC differs here, since it treats every negative index as absent.
            this.SymbologyRuleID = (iSymbologyIndex == -1) ? -1 : WorkspaceUtilities.GetValue<int>(ipFeature, iSymbologyIndex, 0);
            this.Geometry = ipFeature.ShapeCopy;
        }
    }
}
