// Stand-in for the host's JSONArray coclass interface (system library): "new JSONArray()" creates a JSONArrayClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.esriSystem
{
    [ComImport, Guid("6AA9DD0C-E805-442E-8A8F-4358FFD48555"), CoClass(typeof(JSONArrayClass))]
    public interface JSONArray : IJSONArray
    {
    }
}
