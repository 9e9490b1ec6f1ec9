// Stand-in for the control suite's ScrollStyle enumeration (grid).
namespace Infragistics.Win.UltraWinGrid
{
    public enum ScrollStyle
    {
        Deferred,
        Immediate
    }
}
