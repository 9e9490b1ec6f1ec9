// Stand-in for the control suite's TipStyle enumeration (grid).
namespace Infragistics.Win.UltraWinGrid
{
    public enum TipStyle
    {
        Default,
        Show,
        Hide
    }
}
