// Stand-in for the control suite's data source: a band of columns and rows of values held in memory. A grid bound
// to it shows its rows; a value edited in the grid is written to the row and reported by CellDataUpdated.
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinDataSource
{
    public class UltraDataSource : Component, System.ComponentModel.ISupportInitialize
    {
        /// <summary>The designer brackets the settings with BeginInit/EndInit; nothing is deferred here.</summary>
        public void BeginInit() { }
        public void EndInit() { }

        public UltraDataSource()
        {
            Band = new UltraDataBand();
            Rows = new UltraDataRowsCollection(this);
        }

        public UltraDataSource(IContainer container) : this()
        {
            if (container != null)
                container.Add(this);
        }

        public UltraDataBand Band { get; private set; }
        public UltraDataRowsCollection Rows { get; private set; }

        public event CellDataRequestedEventHandler CellDataRequested;
        public event CellDataUpdatedEventHandler CellDataUpdated;

        /// <summary>Raised when rows are added or removed (for the grids bound to the source).</summary>
        internal event EventHandler RowsChanged;

        internal void OnRowsChanged()
        {
            if (RowsChanged != null)
                RowsChanged(this, EventArgs.Empty);
        }

        /// <summary>Writes a value edited in a grid to the row and tells the handlers.</summary>
        internal void UpdateCell(UltraDataRow row, UltraDataColumn column, object value)
        {
            row.SetCellValue(column.Index, value);
            if (CellDataUpdated != null)
                CellDataUpdated(this, new CellDataUpdatedEventArgs(row, column, value));
        }

        /// <summary>The value of a cell for a grid: asked of the handlers first (virtual mode), else the row's.</summary>
        internal object RequestCell(UltraDataRow row, UltraDataColumn column)
        {
            if (CellDataRequested != null)
            {
                CellDataRequestedEventArgs e = new CellDataRequestedEventArgs(row, column);
                CellDataRequested(this, e);
                if (e.Data != null)
                    return e.Data;
            }
            return row.GetCellValue(column.Index);
        }
    }
}
