/*
 * Declares a COM-visible contract for the radials built from a waypoint and a navaid feature
 * class. Each operation takes its feature classes as arguments, and the MapID string scopes
 * creation, lookup and update to one chart.
 */
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Creates, finds, checks, updates and deletes the facility-forming radials of waypoints.
    /// </summary>
    [ComVisible(true)]
    [Guid("8E323DFF-85F4-4616-8818-1E2DC303D9D8")]
    public interface IFacilityRadials
    {
        double RadialCutbackLength { set; }
        IFeature CreateRadial(IFeature pWaypoint, IFeatureClass pNavaids, IFeatureClass pFacilityRadials, string sMapid, IPolygon pMapShape = null);
        /// <summary>
        /// The feature is passed by ref, so the call can reassign the caller's variable.
        /// </summary>
        bool DeleteRadial(ref IFeature pFacilityRadial);
        IFeature GetRadial(IFeature pWaypoint, IFeatureClass pFacilityRadials, string sMapid);
        bool IsValid(IFeature pRadial, IFeatureClass pWaypoints, IFeatureClass pNavaids);
        /// <summary>
        /// pMapShape is optional on both create and update and defaults to null when omitted.
        /// </summary>
        bool UpdateRadial(IFeature pFacilityRadial, IFeature pWaypoint, IFeatureClass pNavaids, string sMapid, IPolygon pMapShape = null);
    }
}
