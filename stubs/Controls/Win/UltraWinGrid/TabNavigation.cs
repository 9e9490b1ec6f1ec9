// Stand-in for the control suite's TabNavigation enumeration (grid).
namespace Infragistics.Win.UltraWinGrid
{
    public enum TabNavigation
    {
        NextCell,
        NextControl
    }
}
