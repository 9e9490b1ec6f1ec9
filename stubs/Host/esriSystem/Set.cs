// Stand-in for the host's Set coclass interface (system library): "new Set()" creates a SetClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.esriSystem
{
    [ComImport, Guid("C7E9A1B3-5D2F-4B84-A0C6-8E2A4C6E0B17"), CoClass(typeof(SetClass))]
    public interface Set : ISet
    {
    }
}
