// Stand-in for the host's StdFont coclass interface (OLE standard types): "new StdFont()" creates a StdFontClass.
using System.Runtime.InteropServices;

namespace stdole
{
    [ComImport, Guid("3C8AABFD-65B7-48F3-A249-0A716F137A23"), CoClass(typeof(StdFontClass))]
    public interface StdFont : IFontDisp { }
}
