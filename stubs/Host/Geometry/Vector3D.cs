// Stand-in for the host's Vector3D coclass interface (`new Vector3D()` makes a Vector3DClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("cf5524ad-847d-4ea9-b331-5cc90c270c0a"), CoClass(typeof(Vector3DClass))]
    public interface Vector3D : IVector3D
    {
    }
}
