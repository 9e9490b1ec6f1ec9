// Stand-in for the host's BufferConstruction coclass interface (`new BufferConstruction()` makes a BufferConstructionClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("b834e94b-57f6-4b44-9fff-943b35627650"), CoClass(typeof(BufferConstructionClass))]
    public interface BufferConstruction : IBufferConstruction
    {
    }
}
