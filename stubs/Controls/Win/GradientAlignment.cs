// Stand-in for the control suite's GradientAlignment enumeration (appearance).
namespace Infragistics.Win
{
    public enum GradientAlignment
    {
        Default,
        Element,
        Client,
        Form
    }
}
