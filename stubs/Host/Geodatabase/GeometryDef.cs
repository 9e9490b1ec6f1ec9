// Stand-in for the host's GeometryDef coclass interface (geodatabase): "new GeometryDef()" creates a GeometryDefClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComImport, Guid("E3B5C7D9-1F2A-4E6B-8C0D-5A7F9B1E3C26"), CoClass(typeof(GeometryDefClass))]
    public interface GeometryDef : IGeometryDefEdit
    {
    }
}
