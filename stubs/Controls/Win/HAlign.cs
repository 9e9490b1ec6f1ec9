// Stand-in for the control suite's HAlign enumeration (appearance).
namespace Infragistics.Win
{
    public enum HAlign
    {
        Default,
        Left,
        Center,
        Right
    }
}
