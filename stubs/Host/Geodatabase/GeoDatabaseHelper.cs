// Stand-in for the host's GeoDatabaseHelper coclass interface (geodatabase): "new GeoDatabaseHelper()" creates a GeoDatabaseHelperClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComImport, Guid("4D035652-D05C-466D-ADE8-E6D20B1AFE26"), CoClass(typeof(GeoDatabaseHelperClass))]
    public interface GeoDatabaseHelper : IGeoDatabaseBridge2
    {
    }
}
