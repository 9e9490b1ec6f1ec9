using System;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

using ESRI.ArcGIS.Geodatabase;

using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Aeronautical.Engine.Aeronautical.GARMETIX
{
    /// <summary>
    /// Holds one special-use airspace line: its master id as a UID, a symbol id, and its geometry.
    /// </summary>
    public class SUALineRecord
    {
        /// <summary>
        /// Gets the master ID property.
        /// </summary>
        public IUID MasterID { get; private set; }

        /// <summary>
        /// Gets the symbol ID.
        /// </summary>
        public int SymbolID { get; private set; }

        /// <summary>
        /// Gets the geometry.
        /// </summary>
        public IGeometry Geometry { get; private set; }



        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oMasterID"></param>
        /// <param name="iSymbolID"></param>
        /// <param name="ipGeometry"></param>
        public SUALineRecord(Guid oMasterID, int iSymbolID, IGeometry ipGeometry)
        {
            // Records built from a Guid carry a caller-supplied symbol id. Records built from a
            // feature use -1 instead.
            this.MasterID = GuidUtilities.ConvertGuidToUID(oMasterID);
            this.SymbolID = iSymbolID;
            this.Geometry = ipGeometry;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ipFeature"></param>
        /// <param name="ipFieldIndices"></param>
        public SUALineRecord(IFeature ipFeature, System.Collections.Generic.Dictionary<string, int> ipFieldIndices)
        {
            // The field map must contain "GFID", or the indexer throws KeyNotFoundException. A
            // missing value falls back to "" before conversion.
            string sGFID = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndices["GFID"], "");

            this.MasterID = GuidUtilities.ConvertStringToUID(sGFID);
            this.SymbolID = -1;
            // ShapeCopy gives a separate geometry, so later edits to the record do not change the
            // stored feature's shape.
            this.Geometry = ipFeature.ShapeCopy;
        }

    }
}
