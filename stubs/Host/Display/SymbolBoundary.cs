// Part of the display stand-in (not a host type): the outline a symbol would cover, computed from its size
// in points and the display transformation, since nothing is drawn.
using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Display
{
    public static class SymbolBoundary
    {
        /// <summary>Map units a distance in points covers (1:1 when no display transformation is given).</summary>
        public static double PointsToMap(ITransformation transformation, double points)
        {
            IDisplayTransformation dt = transformation as IDisplayTransformation;
            return dt == null ? points : dt.FromPoints(points);
        }

        /// <summary>Fills "boundary" with a box of the given size in points around the geometry (its envelope grown by half
        /// the size each side; a point gives a box centred on it), turned by angle degrees about its centre; in the boundary's own
        /// spatial reference when it has one (the geometry projected to it), else in the geometry's.</summary>
        public static void Fill(IPolygon boundary, IGeometry geometry, ITransformation transformation, double widthPoints, double heightPoints, double angle)
        {
            if (boundary == null || geometry == null || geometry.IsEmpty) return;
            ISpatialReference sr = boundary.SpatialReference ?? geometry.SpatialReference;
            if (boundary.SpatialReference != null && geometry.SpatialReference != null)
            {
                geometry = (IGeometry)((IClone)geometry).Clone();
                geometry.Project(sr);
            }
            IEnvelope env = geometry.Envelope;
            double w = PointsToMap(transformation, widthPoints), h = PointsToMap(transformation, heightPoints);
            double cx = (env.XMin + env.XMax) / 2, cy = (env.YMin + env.YMax) / 2;
            double hw = env.Width / 2 + w / 2, hh = env.Height / 2 + h / 2;
            double a = angle * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a);
            IPointCollection pc = (IPointCollection)boundary;
            boundary.SetEmpty();
            double[,] corners = { { -hw, -hh }, { -hw, hh }, { hw, hh }, { hw, -hh }, { -hw, -hh } };
            for (int i = 0; i < 5; i++)
            {
                IPoint p = new PointClass();
                p.PutCoords(cx + corners[i, 0] * c - corners[i, 1] * s, cy + corners[i, 0] * s + corners[i, 1] * c);
                object missing = Type.Missing;
                pc.AddPoint(p, ref missing, ref missing);
            }
            boundary.SpatialReference = sr;
        }
    }
}
