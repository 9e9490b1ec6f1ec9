// Stand-in for the control suite's SortIndicator enumeration (grid).
namespace Infragistics.Win.UltraWinGrid
{
    public enum SortIndicator
    {
        None,
        Ascending,
        Descending,
        Disabled
    }
}
