// Stand-in for the host's JSONConverterGeometry coclass interface (`new JSONConverterGeometry()` makes a JSONConverterGeometryClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("18907657-03ab-4512-819c-45dfae941b23"), CoClass(typeof(JSONConverterGeometryClass))]
    public interface JSONConverterGeometry : IJSONConverterGeometry
    {
    }
}
