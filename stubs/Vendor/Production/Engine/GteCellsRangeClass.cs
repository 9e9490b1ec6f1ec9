// Stand-in for the vendor's graphic table engine range of cells.
namespace ESRI.Production.Engine
{
    public class GteCellsRangeClass : IGteCellsRange
    {
        public int StartRowIndex { get; set; }
        public int StartColumnIndex { get; set; }
        public int RowsCount { get; set; }
        public int ColumnsCount { get; set; }
    }
}
