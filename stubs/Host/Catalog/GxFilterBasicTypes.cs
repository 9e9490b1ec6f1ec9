// Stand-in for the host's GxFilterBasicTypes coclass interface (catalog): "new GxFilterBasicTypes()" creates a GxFilterBasicTypesClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Catalog
{
    [ComImport, Guid("7A9C1E3F-5B2D-4D48-B6EA-9C1E3F5B7D24"), CoClass(typeof(GxFilterBasicTypesClass))]
    public interface GxFilterBasicTypes : IGxObjectFilter
    {
    }
}
