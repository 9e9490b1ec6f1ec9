/*
 * Declares COM-visible geometry helpers for obstacle identification surface profiles. They build a
 * JSON profile from runway, surface, elevation model and obstacle inputs, read a multipatch
 * elevation at a point, and construct points along or offset from a curve.
 */
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// Obstacle identification surface profiles for scripts.
    /// </summary>
    [ComVisible(true)]
    [Guid("70CFE757-77A1-48DD-AD07-088B275A37D0")]
    public interface IOISPythonUtilities
    {
        /// <summary>
        /// The inputs are typed as object, and the profile comes back as JSON text.
        /// </summary>
        string GenerateOISProfileJSON(object oRunway, object oOISMultipatch, object oDEM, object oObstacle, double dblIncrements, bool blnProfile_OIS, bool blnProfile_Runway, object oCurved_Path);
        double GetMultipatchElevationAtPoint(IGeometry pGeom, IPoint pSelectedPoint, double dblZMetersPerUnit);
        IPoint ConstructPointAlong(double distance, ICurve curve, esriSegmentExtension extension, bool asRatio);
        IPoint ConstructPointOffset(double distance, double dblOffset, ICurve curve, esriSegmentExtension extension, bool asRatio);
    }
}

