// Stand-in for the host's GeometryBag coclass interface (`new GeometryBag()` makes a GeometryBagClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("d56d4959-0f22-4507-81d7-bbbceae7a4f5"), CoClass(typeof(GeometryBagClass))]
    public interface GeometryBag : IGeometryBag
    {
    }
}
