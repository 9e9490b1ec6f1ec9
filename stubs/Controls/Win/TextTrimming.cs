// Stand-in for the control suite's TextTrimming enumeration (appearance).
namespace Infragistics.Win
{
    public enum TextTrimming
    {
        Default,
        None,
        EllipsisCharacter
    }
}
