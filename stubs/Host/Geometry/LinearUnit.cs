// Stand-in for the host's LinearUnit coclass interface (`new LinearUnit()` makes a LinearUnitClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("1538b8e2-b7ac-4fa4-a2a7-485107a02429"), CoClass(typeof(LinearUnitClass))]
    public interface LinearUnit : ILinearUnit
    {
    }
}
