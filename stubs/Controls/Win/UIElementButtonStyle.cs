// Stand-in for the control suite's UIElementButtonStyle enumeration (appearance).
namespace Infragistics.Win
{
    public enum UIElementButtonStyle
    {
        Default,
        Button,
        Borderless
    }
}
