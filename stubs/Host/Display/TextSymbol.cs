// Stand-in for the host's TextSymbol coclass interface (Display): "new TextSymbol()" creates a TextSymbolClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Display
{
    [ComImport, Guid("2546A0F0-4FB5-4F79-97B0-AB54E1F82A03"), CoClass(typeof(TextSymbolClass))]
    public interface TextSymbol : ITextSymbol { }
}
