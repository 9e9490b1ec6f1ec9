// Stand-in for the control suite's GradientStyle enumeration (appearance).
namespace Infragistics.Win
{
    public enum GradientStyle
    {
        None,
        Horizontal,
        Vertical,
        Elliptical
    }
}
