// Stand-in for the host's CancelTracker coclass interface (Display): "new CancelTracker()" creates a CancelTrackerClass.
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Display
{
    [ComImport, Guid("E34DD7DD-C221-489D-924D-5AABEF3DA90E"), CoClass(typeof(CancelTrackerClass))]
    public interface CancelTracker : ITrackCancel { }
}
