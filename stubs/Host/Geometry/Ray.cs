// Stand-in for the host's Ray coclass interface (`new Ray()` makes a RayClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("319b4bc7-3080-430d-a0c5-24afdb9f0335"), CoClass(typeof(RayClass))]
    public interface Ray : IRay
    {
    }
}
