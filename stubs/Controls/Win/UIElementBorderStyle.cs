// Stand-in for the control suite's UIElementBorderStyle enumeration (appearance).
namespace Infragistics.Win
{
    public enum UIElementBorderStyle
    {
        Default,
        None,
        Solid,
        Dotted
    }
}
