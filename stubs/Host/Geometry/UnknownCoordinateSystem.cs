// Stand-in for the host's UnknownCoordinateSystem coclass interface (`new UnknownCoordinateSystem()` makes a UnknownCoordinateSystemClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("3e1a539b-ff4e-4f98-9200-7ae64cabb756"), CoClass(typeof(UnknownCoordinateSystemClass))]
    public interface UnknownCoordinateSystem : IUnknownCoordinateSystem
    {
    }
}
