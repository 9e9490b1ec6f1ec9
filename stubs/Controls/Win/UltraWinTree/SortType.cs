// Stand-in for the control suite's sort orders of a tree's nodes.
namespace Infragistics.Win.UltraWinTree
{
    public enum SortType
    {
        Default,
        None,
        Ascending,
        Descending
    }
}
