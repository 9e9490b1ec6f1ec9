// Stand-in for the control suite's handler of a tree's node-changed events (e.g. AfterCheck).
namespace Infragistics.Win.UltraWinTree
{
    public delegate void AfterNodeChangedEventHandler(object sender, NodeEventArgs e);
}
