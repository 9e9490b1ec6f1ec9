// Stand-in for the control suite's node styles of a tree.
namespace Infragistics.Win.UltraWinTree
{
    public enum NodeStyle
    {
        Default,
        Standard,
        CheckBox
    }
}
