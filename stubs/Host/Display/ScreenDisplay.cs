// Stand-in for the host's ScreenDisplay coclass interface (Display): "new ScreenDisplay()" creates a ScreenDisplayClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Display
{
    [ComImport, Guid("5FD90E94-E9F8-46F4-83C0-DFBB258D1E35"), CoClass(typeof(ScreenDisplayClass))]
    public interface ScreenDisplay : IScreenDisplay { }
}
