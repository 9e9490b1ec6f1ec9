// Stand-in for the vendor's feature builder library utilities: a geometry brought into a spatial reference (host
// projection), and the rhumb line (loxodrome) between two geographic points, densified on the sphere.
using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Engine
{
    public static class FBLibraryUtilities
    {
        /// <summary>A copy of the geometry in the spatial reference (the geometry itself when it is already there or
        /// either reference is missing).</summary>
        public static IGeometry MatchProjection(IGeometry ipGeometry, ISpatialReference ipSpatialReference)
        {
            if (ipGeometry == null || ipSpatialReference == null || ipGeometry.SpatialReference == null
                || ipGeometry.SpatialReference == ipSpatialReference
                || ipGeometry.SpatialReference.FactoryCode != 0 && ipGeometry.SpatialReference.FactoryCode == ipSpatialReference.FactoryCode)
                return ipGeometry;
            IGeometry ipCopy = (IGeometry)((IClone)ipGeometry).Clone();
            ipCopy.Project(ipSpatialReference);
            return ipCopy;
        }

        /// <summary>The rhumb line from one point to the other (longitude and latitude in degrees), with a vertex at least
        /// every segment length (meters, along the line on the WGS 1984 sphere).</summary>
        public static IPolyline LoxodromicDensifyLine(IFBSpatialLibrary ipSpatialLibrary, IPoint ipFrom, IPoint ipTo, double dSegmentLength)
        {
            double dLat1 = ipFrom.Y * Math.PI / 180, dLat2 = ipTo.Y * Math.PI / 180;
            double dLon1 = ipFrom.X * Math.PI / 180, dLon2 = ipTo.X * Math.PI / 180;
            double dPsi1 = Math.Log(Math.Tan(Math.PI / 4 + dLat1 / 2)), dPsi2 = Math.Log(Math.Tan(Math.PI / 4 + dLat2 / 2));
            double dDeltaPsi = dPsi2 - dPsi1, dDeltaLat = dLat2 - dLat1, dDeltaLon = dLon2 - dLon1;
            double q = Math.Abs(dDeltaPsi) > 1e-12 ? dDeltaLat / dDeltaPsi : Math.Cos(dLat1);
            double dLength = Math.Sqrt(dDeltaLat * dDeltaLat + q * q * dDeltaLon * dDeltaLon) * 6378137.0;
            int iSteps = dSegmentLength > 0 ? Math.Max(1, Math.Min(10000, (int)Math.Ceiling(dLength / dSegmentLength))) : 1;

            IPointCollection ipPoints = new PolylineClass();
            object missing = Type.Missing;
            for (int i = 0; i <= iSteps; i++)
            {
                double t = (double)i / iSteps;
                double dLat = dLat1 + dDeltaLat * t;
                double dLon;
                if (Math.Abs(dDeltaPsi) > 1e-12)
                    dLon = dLon1 + dDeltaLon * (Math.Log(Math.Tan(Math.PI / 4 + dLat / 2)) - dPsi1) / dDeltaPsi;
                else
                    dLon = dLon1 + dDeltaLon * t;
                IPoint ipPoint = new PointClass();
                ipPoint.PutCoords(dLon * 180 / Math.PI, dLat * 180 / Math.PI);
                ipPoints.AddPoint(ipPoint, ref missing, ref missing);
            }
            IPolyline ipPolyline = (IPolyline)ipPoints;
            ipPolyline.SpatialReference = ipFrom.SpatialReference;
            return ipPolyline;
        }
    }
}
