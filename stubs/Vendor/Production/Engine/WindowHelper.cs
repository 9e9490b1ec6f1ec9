// Stand-in for the vendor framework's window helper: its redraw flags (only named in a window call declaration).
namespace ESRI.Production.Engine
{
    public static class WindowHelper
    {
        public enum RedrawWindowFlags
        {
        }
    }
}
