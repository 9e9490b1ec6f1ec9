// Stand-in for the vendor framework's GeometryUtilities: polygons from envelopes and rectangles, translations,
// the WGS 1984 spatial reference and a spatial reference's meters multiplier, on the host's geometry stand-ins.
using System;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Engine
{
    public static class GeometryUtilities
    {
        public static ISpatialReference SpatialReference_GetWGS1984()
        {
            ISpatialReferenceFactory ipFactory = new SpatialReferenceEnvironmentClass();
            return ipFactory.CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
        }

        /// <summary>Meters per unit of the spatial reference: a projected system's linear unit, or, for a geographic
        /// system, the length of one unit of arc on its spheroid's equator.</summary>
        public static double SpatialReference_CalculateToMetersMultiplier(ISpatialReference ipSpatialReference)
        {
            IProjectedCoordinateSystem ipProjected = ipSpatialReference as IProjectedCoordinateSystem;
            if (ipProjected != null)
                return ipProjected.CoordinateUnit.MetersPerUnit;
            IGeographicCoordinateSystem ipGeographic = ipSpatialReference as IGeographicCoordinateSystem;
            if (ipGeographic != null)
                return ipGeographic.Datum.Spheroid.SemiMajorAxis * ipGeographic.CoordinateUnit.RadiansPerUnit;
            return 1.0;
        }

        public static IPolygon Envelope_GetPolygon(IEnvelope ipEnvelope)
        {
            IPointCollection ipPoints = new PolygonClass();
            object missing = Type.Missing;
            ipPoints.AddPoint(ipEnvelope.LowerLeft, ref missing, ref missing);
            ipPoints.AddPoint(ipEnvelope.UpperLeft, ref missing, ref missing);
            ipPoints.AddPoint(ipEnvelope.UpperRight, ref missing, ref missing);
            ipPoints.AddPoint(ipEnvelope.LowerRight, ref missing, ref missing);
            IPolygon ipPolygon = (IPolygon)ipPoints;
            ipPolygon.SpatialReference = ipEnvelope.SpatialReference;
            ipPolygon.Close();
            return ipPolygon;
        }

        /// <summary>The rectangle with its lower left corner at (dX, dY).</summary>
        public static IPolygon Polygon_BuildPolygon(double dX, double dY, double dWidth, double dHeight)
        {
            IEnvelope ipEnvelope = new EnvelopeClass();
            ipEnvelope.PutCoords(dX, dY, dX + dWidth, dY + dHeight);
            return Envelope_GetPolygon(ipEnvelope);
        }

        public static IPoint Geometry_TranslatePoint(IPoint ipPoint, double dX, double dY)
        {
            IPoint ipMoved = (IPoint)((ESRI.ArcGIS.esriSystem.IClone)ipPoint).Clone();
            ((ITransform2D)ipMoved).Move(dX, dY);
            return ipMoved;
        }

        public static IPolyline Geometry_TranslatePolyline(IPolyline ipPolyline, double dX, double dY)
        {
            IPolyline ipMoved = (IPolyline)((ESRI.ArcGIS.esriSystem.IClone)ipPolyline).Clone();
            ((ITransform2D)ipMoved).Move(dX, dY);
            return ipMoved;
        }
    }
}
