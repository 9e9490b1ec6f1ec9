// Stand-in for the control suite's event arguments of a cell value changed in a data source through its grid.
using System;

namespace Infragistics.Win.UltraWinDataSource
{
    public class CellDataUpdatedEventArgs : EventArgs
    {
        public CellDataUpdatedEventArgs(UltraDataRow row, UltraDataColumn column, object newValue)
        {
            Row = row;
            Column = column;
            NewValue = newValue;
        }

        public UltraDataRow Row { get; private set; }
        public UltraDataColumn Column { get; private set; }
        public object NewValue { get; private set; }
    }
}
