// Stand-in for the host's shape storage (geodatabase): how a GdbStore keeps and persists geometries and
// spatial references. Text forms come from the geometry stand-in (ESRI.ArcGIS.Geometry.GeometryText).
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public static class GdbGeometryText
    {
        public static string Write(IGeometry g)
        {
            return g == null ? null : GeometryText.Write(g);
        }

        public static IGeometry Read(string s)
        {
            return string.IsNullOrEmpty(s) ? null : GeometryText.Read(s);
        }

        public static string WriteSpatialReference(ISpatialReference sr)
        {
            return sr == null ? null : GeometryText.WriteSpatialReference(sr);
        }

        public static ISpatialReference ReadSpatialReference(string s)
        {
            return string.IsNullOrEmpty(s) ? null : GeometryText.ReadSpatialReference(s);
        }

        /// <summary>The copy of a shape a class keeps (so later changes of the caller's object don't reach the
        /// store), in the class's spatial reference when the shape has none.</summary>
        public static object Stored(object value, ISpatialReference classSR)
        {
            IGeometry g = value as IGeometry;
            if (g == null) return value;
            IClone c = g as IClone;
            if (c != null) g = (IGeometry)c.Clone();
            if (g.SpatialReference == null && classSR != null) g.SpatialReference = classSR;
            return g;
        }

        public static IEnvelope NewEnvelope()
        {
            return new EnvelopeClass();
        }
    }
}
