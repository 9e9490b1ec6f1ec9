// Stand-in for the control suite's ViewStyle enumeration (grid).
namespace Infragistics.Win.UltraWinGrid
{
    public enum ViewStyle
    {
        SingleBand,
        MultiBand
    }
}
