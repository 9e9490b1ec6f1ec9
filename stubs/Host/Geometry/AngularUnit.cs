// Stand-in for the host's AngularUnit coclass interface (`new AngularUnit()` makes a AngularUnitClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("d4985844-3cdb-4b0a-8e62-812898dbfb87"), CoClass(typeof(AngularUnitClass))]
    public interface AngularUnit : IAngularUnit
    {
    }
}
