/*
 * Wraps one reviewer table row as three strings copied out at construction, so the record stays
 * valid after the cursor moves on. The index dictionary must hold the OriginTable, MAPID_TXT and
 * ReviewStatus keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    internal class ReviewerRecord
    {
        public string OriginTable
        {
            get;
            private set;
        }

        public string MapID
        {
            get;
            private set;
        }

        public string ReviewStatus
        {
            get;
            private set;
        }

        public ReviewerRecord(IRow ipRow, Dictionary<string, int> ipFieldIndices)
        {
            string name = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndices["OriginTable"],"");
            // Keeps only the last dot-separated part, so 'db.owner.Runway' gives 'Runway'; an
            // empty name gives ''.
            OriginTable = name.Split(".".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList().LastOrDefault() ?? "";
            MapID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndices["MAPID_TXT"], "");
            ReviewStatus = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndices["ReviewStatus"], "");
        }
    }
}
