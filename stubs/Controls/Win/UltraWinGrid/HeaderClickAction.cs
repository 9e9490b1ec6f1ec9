// Stand-in for the control suite's HeaderClickAction enumeration (grid).
namespace Infragistics.Win.UltraWinGrid
{
    public enum HeaderClickAction
    {
        Default,
        Select,
        SortSingle,
        SortMulti
    }
}
