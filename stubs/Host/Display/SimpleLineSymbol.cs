// Stand-in for the host's SimpleLineSymbol coclass interface (Display): "new SimpleLineSymbol()" creates a SimpleLineSymbolClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Display
{
    [ComImport, Guid("A6A6FE82-36C0-4043-A9A7-FDC68C51C84C"), CoClass(typeof(SimpleLineSymbolClass))]
    public interface SimpleLineSymbol : ISimpleLineSymbol { }
}
