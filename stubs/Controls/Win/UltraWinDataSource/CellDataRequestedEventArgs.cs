// Stand-in for the control suite's event arguments of a cell value asked for from a data source.
using System;

namespace Infragistics.Win.UltraWinDataSource
{
    public class CellDataRequestedEventArgs : EventArgs
    {
        public CellDataRequestedEventArgs(UltraDataRow row, UltraDataColumn column)
        {
            Row = row;
            Column = column;
        }

        public UltraDataRow Row { get; private set; }
        public UltraDataColumn Column { get; private set; }
        public object Data { get; set; }
        public bool CacheData { get; set; }
    }
}
