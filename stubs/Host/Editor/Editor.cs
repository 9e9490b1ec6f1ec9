// Stand-in for the host's Editor coclass interface (the editor extension with its edit events).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Editor
{
    [ComImport, Guid("B2E26E2F-8FD5-4C2F-9E6B-53F7E2A3AA45"), CoClass(typeof(EditorClass))]
    public interface Editor : IEditor, IEditEvents_Event
    {
    }
}
