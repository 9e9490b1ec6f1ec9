// Stand-in for the host's Polygon coclass interface (`new Polygon()` makes a PolygonClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("3f066ff3-3c5f-4a7e-a37f-8d4d81b671c5"), CoClass(typeof(PolygonClass))]
    public interface Polygon : IPolygon, IPointCollection, ISegmentCollection, IGeometryCollection
    {
    }
}
