/*
 * Reads one special use airspace feature into a read-only object holding its object ID, subtype,
 * map ID, optional rule ID and geometry, using the caller's field-name-to-index dictionary and
 * WorkspaceUtilities.GetValue.
 */
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Aviation.WelreTo
{
    public class SUAFC
    {
        public int ObjectID { get; private set; }
        public aeroSpecialUseAirspaceSubtype FCSubtype { get; private set; }
        public int RuleID { get; private set; }
        public string MapID { get; private set; }
        public IGeometry Geometry { get; private set; }

        public SUAFC(IFeature ipFeature, Dictionary<string, int> ipFieldIndexDictionary, int iRuleIDIndex = -1)
        {
            this.ObjectID = ipFeature.OID;
            this.FCSubtype = WorkspaceUtilities.GetValue<aeroSpecialUseAirspaceSubtype>(ipFeature, ipFieldIndexDictionary["fc_subtype"], 0);
            this.MapID = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["MAPID"], string.Empty);
            // Any negative iRuleIDIndex, not only the default -1, skips the read. A rule ID that
            // is read also falls back to -1, so -1 marks both cases.
            this.RuleID = (iRuleIDIndex > -1) ? WorkspaceUtilities.GetValue<int>(ipFeature, iRuleIDIndex, -1) : -1;

            this.Geometry = ipFeature.ShapeCopy;
        }
    }
}
