// Stand-in for the host's RangeDomain coclass interface (geodatabase): "new RangeDomain()" creates a RangeDomainClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComImport, Guid("A2D6F8B0-4C3E-4A19-9B7D-6E0F2C4A8D15"), CoClass(typeof(RangeDomainClass))]
    public interface RangeDomain : IRangeDomain
    {
    }
}
