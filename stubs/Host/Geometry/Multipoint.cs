// Stand-in for the host's Multipoint coclass interface (`new Multipoint()` makes a MultipointClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("cafb39d0-eccb-482f-afb1-7c5ae88888cf"), CoClass(typeof(MultipointClass))]
    public interface Multipoint : IMultipoint
    {
    }
}
