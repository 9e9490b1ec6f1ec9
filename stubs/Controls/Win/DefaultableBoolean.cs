// Stand-in for the control suite's DefaultableBoolean enumeration (appearance).
namespace Infragistics.Win
{
    public enum DefaultableBoolean
    {
        Default,
        True,
        False
    }
}
