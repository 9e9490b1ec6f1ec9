// Stand-in for the host's MouseCursor coclass (framework): the cursor set is held; nothing is shown.
namespace ESRI.ArcGIS.Framework
{
    [System.Runtime.InteropServices.Guid("9A2BBAFD-EE6A-41F0-AB3B-4B335AC58681")]
    public class MouseCursorClass : IMouseCursor, MouseCursor
    {
        public object Cursor { get; private set; }
        public void SetCursor(object cursor) { Cursor = cursor; }
    }
}
