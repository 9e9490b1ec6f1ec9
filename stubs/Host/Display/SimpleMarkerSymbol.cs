// Stand-in for the host's SimpleMarkerSymbol coclass interface (Display): "new SimpleMarkerSymbol()" creates a SimpleMarkerSymbolClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Display
{
    [ComImport, Guid("3A3CA8F0-BB57-436C-975D-A05B2C5C2D4D"), CoClass(typeof(SimpleMarkerSymbolClass))]
    public interface SimpleMarkerSymbol : ISimpleMarkerSymbol { }
}
