// Stand-in for the host's LineCallout coclass interface (Display): "new LineCallout()" creates a LineCalloutClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Display
{
    [ComImport, Guid("9D25FAB5-D611-438F-82C3-DE150642DDF2"), CoClass(typeof(LineCalloutClass))]
    public interface LineCallout : ILineCallout, ITextMargins { }
}
