// Stand-in for the control suite's handler of a grid's cell events (e.g. AfterCellUpdate).
namespace Infragistics.Win.UltraWinGrid
{
    public delegate void CellEventHandler(object sender, CellEventArgs e);
}
