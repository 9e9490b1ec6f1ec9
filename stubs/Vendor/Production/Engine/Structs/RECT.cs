// Stand-in for the vendor framework's window rectangle structure (only named in a window call declaration).
namespace ESRI.Production.Engine.Structs
{
    public struct RECT
    {
    }
}
