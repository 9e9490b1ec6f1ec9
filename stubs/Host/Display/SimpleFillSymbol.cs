// Stand-in for the host's SimpleFillSymbol coclass interface (Display): "new SimpleFillSymbol()" creates a SimpleFillSymbolClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Display
{
    [ComImport, Guid("50566802-4B55-4240-9BCE-173622581539"), CoClass(typeof(SimpleFillSymbolClass))]
    public interface SimpleFillSymbol : ISimpleFillSymbol { }
}
