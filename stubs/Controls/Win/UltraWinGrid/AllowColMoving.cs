// Stand-in for the control suite's AllowColMoving enumeration (grid).
namespace Infragistics.Win.UltraWinGrid
{
    public enum AllowColMoving
    {
        Default,
        NotAllowed,
        WithinBand
    }
}
