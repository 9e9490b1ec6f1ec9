// Stand-in for the control suite's AllowColSwapping enumeration (grid).
namespace Infragistics.Win.UltraWinGrid
{
    public enum AllowColSwapping
    {
        Default,
        NotAllowed,
        WithinBand
    }
}
