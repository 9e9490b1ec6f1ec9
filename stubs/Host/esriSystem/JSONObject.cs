// Stand-in for the host's JSONObject coclass interface (system library): "new JSONObject()" creates a JSONObjectClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.esriSystem
{
    [ComImport, Guid("8D49712A-B952-4164-B7C6-A804E78A7A3D"), CoClass(typeof(JSONObjectClass))]
    public interface JSONObject : IJSONObject
    {
    }
}
