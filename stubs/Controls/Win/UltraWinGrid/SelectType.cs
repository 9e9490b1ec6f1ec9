// Stand-in for the control suite's SelectType enumeration (grid).
namespace Infragistics.Win.UltraWinGrid
{
    public enum SelectType
    {
        Default,
        None,
        Single,
        Extended
    }
}
