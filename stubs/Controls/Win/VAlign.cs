// Stand-in for the control suite's VAlign enumeration (appearance).
namespace Infragistics.Win
{
    public enum VAlign
    {
        Default,
        Top,
        Middle,
        Bottom
    }
}
