// Stand-in for the host's ClassBreaksRenderer coclass interface (Carto): "new ClassBreaksRenderer()" creates a ClassBreaksRendererClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Carto
{
    [ComImport, Guid("0ECA4562-D795-4431-84CB-DBA55ABF386A"), CoClass(typeof(ClassBreaksRendererClass))]
    public interface ClassBreaksRenderer : IClassBreaksRenderer { }
}
