// Stand-in for the control suite's ScrollBounds enumeration (grid).
namespace Infragistics.Win.UltraWinGrid
{
    public enum ScrollBounds
    {
        ScrollToLastItem,
        ScrollToFill
    }
}
