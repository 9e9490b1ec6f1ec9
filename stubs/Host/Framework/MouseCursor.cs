// Stand-in for the host's MouseCursor coclass interface (Framework): "new MouseCursor()" creates a MouseCursorClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Framework
{
    [ComImport, Guid("C95602D3-71EB-4398-A94A-287173039620"), CoClass(typeof(MouseCursorClass))]
    public interface MouseCursor : IMouseCursor { }
}
