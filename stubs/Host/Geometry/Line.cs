// Stand-in for the host's Line coclass interface (`new Line()` makes a LineClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("ccafcba9-4384-477c-a234-8ae7c366cb72"), CoClass(typeof(LineClass))]
    public interface Line : ILine
    {
    }
}
