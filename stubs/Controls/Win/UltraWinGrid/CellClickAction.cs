// Stand-in for the control suite's CellClickAction enumeration (grid).
namespace Infragistics.Win.UltraWinGrid
{
    public enum CellClickAction
    {
        Default,
        Edit,
        RowSelect,
        CellSelect,
        EditAndSelectText
    }
}
