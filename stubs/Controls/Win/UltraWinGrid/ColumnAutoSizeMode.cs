// Stand-in for the control suite's ColumnAutoSizeMode enumeration (grid).
namespace Infragistics.Win.UltraWinGrid
{
    public enum ColumnAutoSizeMode
    {
        Default,
        None,
        VisibleRows,
        AllRowsInBand
    }
}
