// Stand-in for the control suite's handler of a cell value changed in a data source.
namespace Infragistics.Win.UltraWinDataSource
{
    public delegate void CellDataUpdatedEventHandler(object sender, CellDataUpdatedEventArgs e);
}
