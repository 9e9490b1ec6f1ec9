// Stand-in for the host's Projection coclass interface (`new Projection()` makes a ProjectionClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("24477bdb-81db-45ed-906e-6ab4b3dcd89f"), CoClass(typeof(ProjectionClass))]
    public interface Projection : IProjection
    {
    }
}
