// Stand-in for the control suite's HeaderStyle enumeration (appearance).
namespace Infragistics.Win
{
    public enum HeaderStyle
    {
        Default,
        Standard,
        XPThemed,
        WindowsXPCommand
    }
}
