// Stand-in for the host's Polyline coclass interface (`new Polyline()` makes a PolylineClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("f9665345-821c-4f0e-ad45-cd62f6fee43a"), CoClass(typeof(PolylineClass))]
    public interface Polyline : IPolyline, IPointCollection, ISegmentCollection, IGeometryCollection
    {
    }
}
