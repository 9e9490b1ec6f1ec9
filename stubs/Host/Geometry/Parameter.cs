// Stand-in for the host's Parameter coclass interface (`new Parameter()` makes a ParameterClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("a4634253-ffd3-4881-870d-e01e27606b6a"), CoClass(typeof(ParameterClass))]
    public interface Parameter : IParameter
    {
    }
}
