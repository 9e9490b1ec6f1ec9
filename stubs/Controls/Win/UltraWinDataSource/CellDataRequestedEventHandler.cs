// Stand-in for the control suite's handler of a cell value asked for from a data source.
namespace Infragistics.Win.UltraWinDataSource
{
    public delegate void CellDataRequestedEventHandler(object sender, CellDataRequestedEventArgs e);
}
