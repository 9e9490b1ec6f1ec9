using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

using ESRI.ArcGIS.Geodatabase;

using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Aeronautical.Engine.Aeronautical.GARMETIX
{
    /// <summary>
    /// A piece of route geometry tagged with the master id of the route it came from.
    /// </summary>
    class SUAATSRouteFragment
    {
        /// <summary>
        /// Gets the master ID property.
        /// </summary>
        public IUID MasterID { get; private set; }

        //Gets the geometry.
        public IGeometry Geometry { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sMasterID"></param>
        /// <param name="ipGeometry"></param>
        public SUAATSRouteFragment(string sMasterID, IGeometry ipGeometry)
        {
            // The string id is turned into a UID so it can be compared with the ids held by
            // SUALineRecord.
            this.MasterID = GuidUtilities.ConvertStringToUID(sMasterID);
            this.Geometry = ipGeometry;
        }
    }
}
