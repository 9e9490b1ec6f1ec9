// Stand-in for the host's Ring coclass interface (`new Ring()` makes a RingClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("7cfc875e-1084-4dfa-bd56-c03f0b0036b4"), CoClass(typeof(RingClass))]
    public interface Ring : IRing
    {
    }
}
