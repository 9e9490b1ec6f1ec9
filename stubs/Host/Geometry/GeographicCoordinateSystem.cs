// Stand-in for the host's GeographicCoordinateSystem coclass interface (`new GeographicCoordinateSystem()` makes a GeographicCoordinateSystemClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("333a2681-5c72-4700-8de1-4f817a456dd3"), CoClass(typeof(GeographicCoordinateSystemClass))]
    public interface GeographicCoordinateSystem : IGeographicCoordinateSystem
    {
    }
}
