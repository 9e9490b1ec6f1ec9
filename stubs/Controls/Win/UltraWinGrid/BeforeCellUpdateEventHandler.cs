// Stand-in for the control suite's handler of a grid's BeforeCellUpdate event.
namespace Infragistics.Win.UltraWinGrid
{
    public delegate void BeforeCellUpdateEventHandler(object sender, BeforeCellUpdateEventArgs e);
}
