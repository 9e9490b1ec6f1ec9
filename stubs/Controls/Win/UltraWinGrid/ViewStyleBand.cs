// Stand-in for the control suite's ViewStyleBand enumeration (grid).
namespace Infragistics.Win.UltraWinGrid
{
    public enum ViewStyleBand
    {
        Vertical,
        Horizontal,
        OutlookGroupBy
    }
}
