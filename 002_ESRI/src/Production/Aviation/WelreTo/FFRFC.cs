/*
 * Holds one feature's values as a plain read-only object. The constructor reads each attribute by
 * looking up its field index in a caller-supplied name-to-index dictionary and passing that index
 * to WorkspaceUtilities.GetValue, then stores the feature's geometry. All setters are private, so
 * the object is filled once at construction and only read afterwards.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Aviation.WelreTo
{
    public class FFRFC
    {
        public int ObjectID { get; private set; }
        public int WPTOID { get; private set; }
        public int FacilityLocator { get; private set; }
        public string Freq { get; private set; }
        public string Distance { get; private set; }
        public string Bearing { get; private set; }
        public string Channel { get; private set; }
        public string MapID { get; private set; }
        public string NavIdent { get; private set; }
        public string FreqClass { get; private set; }
        public aeroSpecialExclusions SpecExclusion { get; private set; }
        public int Voice { get; private set; }
        public DateTime FFRLastUpdate { get; private set; }
        public IGeometry Geometry { get; private set; }

        /// <summary>
        /// Every field name looked up below ("wptOID", "facilitylocator", "freq" and the rest, with
        /// this exact spelling) must be a key of the dictionary, or its indexer throws
        /// KeyNotFoundException before the object is complete. The third GetValue argument is the
        /// fallback handed to it: 0 for the numbers and the enum, an empty string for text, and a
        /// default DateTime for LastUpdate.
        /// </summary>
        public FFRFC(IFeature ipFeature, Dictionary<string, int> ipFieldIndexDictionary)
        {
            this.ObjectID = ipFeature.OID;
            this.WPTOID = WorkspaceUtilities.GetValue<int>(ipFeature, ipFieldIndexDictionary["wptOID"], 0);
            this.FacilityLocator = WorkspaceUtilities.GetValue<int>(ipFeature, ipFieldIndexDictionary["facilitylocator"], 0);
            this.Freq = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["freq"], string.Empty);
            // Distance and Bearing are kept as text as read, not parsed to numbers, so any
            // formatting in the field is carried through.
            this.Distance = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["distance"], string.Empty);
            this.Bearing = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["bearing"], string.Empty);
            this.Channel = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["channel"], string.Empty);
            this.MapID = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["MAPID"], string.Empty);
            this.NavIdent = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["nav_ident"], string.Empty);
            this.FreqClass = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["freq_class"], string.Empty);
            this.SpecExclusion = WorkspaceUtilities.GetValue<aeroSpecialExclusions>(ipFeature, ipFieldIndexDictionary["special_exclusion"], 0);
            this.Voice = WorkspaceUtilities.GetValue<int>(ipFeature, ipFieldIndexDictionary["voice"], 0);
            this.FFRLastUpdate = WorkspaceUtilities.GetValue<DateTime>(ipFeature, ipFieldIndexDictionary["LastUpdate"], new DateTime());
            this.Geometry = ipFeature.ShapeCopy;
        }
    }
}
