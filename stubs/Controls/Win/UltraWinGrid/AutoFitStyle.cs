// Stand-in for the control suite's AutoFitStyle enumeration (grid).
namespace Infragistics.Win.UltraWinGrid
{
    public enum AutoFitStyle
    {
        None,
        ResizeAllColumns,
        ExtendLastColumn
    }
}
