// Stand-in for the control suite's handler of a tree's selection-changed event.
namespace Infragistics.Win.UltraWinTree
{
    public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);
}
