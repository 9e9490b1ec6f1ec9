// Stand-in for the control suite's grid: shows the rows of its data source (an UltraDataSource; a DataTable read-only) in a WinForms grid,
// one column a data column (caption and visibility from the layout's first band); an edited value is written to
// the data source row, which reports it. Binding raises InitializeLayout, as the suite's grid does.
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDataSource;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGrid : UserControl, System.ComponentModel.ISupportInitialize
    {
        /// <summary>The designer brackets the settings with BeginInit/EndInit; nothing is deferred here.</summary>
        public void BeginInit() { }
        public void EndInit() { }

        private readonly DataGridView m_view;
        private object m_dataSource;

        public UltraGrid()
        {
            DisplayLayout = new UltraGridLayout();
            Rows = new RowsCollection(this);
            m_view = new DataGridView();
            m_view.Dock = DockStyle.Fill;
            m_view.VirtualMode = true;
            m_view.AllowUserToAddRows = false;
            m_view.RowHeadersVisible = false;
            m_view.CellValueNeeded += View_CellValueNeeded;
            m_view.CellValuePushed += View_CellValuePushed;
            m_view.CurrentCellChanged += View_CurrentCellChanged;
            Controls.Add(m_view);
        }

        public UltraGridLayout DisplayLayout { get; private set; }

        public RowsCollection Rows { get; private set; }

        public event InitializeLayoutEventHandler InitializeLayout;

        /// <summary>The active row changed.</summary>
        public event EventHandler AfterRowActivate;

        /// <summary>An edited value is about to be written (the update can be cancelled).</summary>
        public event BeforeCellUpdateEventHandler BeforeCellUpdate;

        /// <summary>An edited value was written.</summary>
        public event CellEventHandler AfterCellUpdate;

        private int m_iActiveRow = -1;

        private void View_CurrentCellChanged(object sender, EventArgs e)
        {
            int iRow = m_view.CurrentCell == null ? -1 : m_view.CurrentCell.RowIndex;
            if (iRow == m_iActiveRow)
                return;
            m_iActiveRow = iRow;
            if (iRow >= 0 && AfterRowActivate != null)
                AfterRowActivate(this, EventArgs.Empty);
        }

        public object DataSource
        {
            get { return m_dataSource; }
            set
            {
                UltraDataSource old = m_dataSource as UltraDataSource;
                if (old != null)
                    old.RowsChanged -= Source_RowsChanged;
                m_dataSource = value;
                UltraDataSource source = value as UltraDataSource;
                if (source != null)
                    source.RowsChanged += Source_RowsChanged;
                if (InitializeLayout != null)
                    InitializeLayout(this, new InitializeLayoutEventArgs(DisplayLayout));
                BuildColumns();
            }
        }

        /// <summary>The row of the current cell, or null.</summary>
        public UltraGridRow ActiveRow
        {
            get
            {
                UltraDataSource source = m_dataSource as UltraDataSource;
                if (source == null || m_view.CurrentCell == null || m_view.CurrentCell.RowIndex >= source.Rows.Count)
                    return null;
                return Rows[m_view.CurrentCell.RowIndex];
            }
            set
            {
                if (value != null && m_view.ColumnCount > 0 && value.Index < m_view.RowCount)
                    m_view.CurrentCell = m_view.Rows[value.Index].Cells[FirstVisibleColumn()];
            }
        }

        private int FirstVisibleColumn()
        {
            for (int i = 0; i < m_view.ColumnCount; i++)
                if (m_view.Columns[i].Visible)
                    return i;
            return 0;
        }

        private void BuildColumns()
        {
            m_view.Columns.Clear();
            System.Data.DataTable table = m_dataSource as System.Data.DataTable;
            if (table != null)
            {
                // A DataTable is shown read-only, a text column a data column.
                foreach (System.Data.DataColumn dataColumn in table.Columns)
                    m_view.Columns.Add(new DataGridViewTextBoxColumn { Name = dataColumn.ColumnName, HeaderText = dataColumn.ColumnName, ReadOnly = true });
                m_view.RowCount = table.Rows.Count;
                return;
            }
            UltraDataSource source = m_dataSource as UltraDataSource;
            if (source == null)
                return;
            // Only the first band's columns are shown, and only the header caption, Hidden and the
            // read-only settings are applied; this stub ignores Width, VisiblePosition, Style and
            // SortIndicator, unlike the control suite's grid, which uses them for display.
            ColumnsCollection layoutColumns = DisplayLayout.Bands[0].Columns;
            for (int i = 0; i < source.Band.Columns.Count; i++)
            {
                UltraDataColumn dataColumn = source.Band.Columns[i];
                UltraGridColumn layoutColumn = layoutColumns[dataColumn.Key];
                DataGridViewColumn column = dataColumn.DataType == typeof(bool)
                    ? (DataGridViewColumn)new DataGridViewCheckBoxColumn()
                    : new DataGridViewTextBoxColumn();
                column.Name = dataColumn.Key;
                column.HeaderText = string.IsNullOrEmpty(layoutColumn.Header.Caption) ? dataColumn.Key : layoutColumn.Header.Caption;
                column.Visible = !layoutColumn.Hidden;
                column.ReadOnly = DisplayLayout.Override.AllowUpdate == DefaultableBoolean.False || dataColumn.ReadOnly == DefaultableBoolean.True;
                m_view.Columns.Add(column);
            }
            m_view.RowCount = source.Rows.Count;
        }

        private void Source_RowsChanged(object sender, EventArgs e)
        {
            UltraDataSource source = m_dataSource as UltraDataSource;
            // A source bound before the designer gave it its columns gets them now.
            if (source != null && m_view.ColumnCount == 0 && source.Band.Columns.Count > 0)
                BuildColumns();
            if (source != null && m_view.ColumnCount > 0)
                m_view.RowCount = source.Rows.Count;
            m_view.Invalidate();
        }

        private void View_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            System.Data.DataTable table = m_dataSource as System.Data.DataTable;
            if (table != null)
            {
                if (e.RowIndex < table.Rows.Count)
                    e.Value = table.Rows[e.RowIndex][e.ColumnIndex];
                return;
            }
            UltraDataSource source = m_dataSource as UltraDataSource;
            if (source == null || e.RowIndex >= source.Rows.Count)
                return;
            UltraDataColumn column = source.Band.Columns[e.ColumnIndex];
            object value = source.RequestCell(source.Rows[e.RowIndex], column);
            ValueList valueList = DisplayLayout.Bands[0].Columns[column.Key].ValueList;
            if (valueList != null)
            {
                foreach (ValueListItem item in valueList.ValueListItems)
                    if (Equals(item.DataValue, value) || (value != null && item.DataValue != null && item.DataValue.ToString() == value.ToString()))
                        value = item.DisplayText;
            }
            e.Value = value;
        }

        private void View_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            UltraDataSource source = m_dataSource as UltraDataSource;
            if (source == null || e.RowIndex >= source.Rows.Count)
                return;
            UltraDataColumn column = source.Band.Columns[e.ColumnIndex];
            // This stub writes the edited text as typed and only converts it to the column's
            // DataType, without mapping a value list's display text back to its data value, unlike
            // the control suite's grid.
            object value = e.Value;
            if (value != null && column.DataType != null && column.DataType != typeof(object) && !column.DataType.IsInstanceOfType(value))
                value = Convert.ChangeType(value, column.DataType);
            UltraGridCell cell = Rows[e.RowIndex].Cells[column.Key];
            if (BeforeCellUpdate != null)
            {
                BeforeCellUpdateEventArgs args = new BeforeCellUpdateEventArgs(cell, value);
                BeforeCellUpdate(this, args);
                if (args.Cancel)
                    return;
            }
            source.UpdateCell(source.Rows[e.RowIndex], column, value);
            if (AfterCellUpdate != null)
                AfterCellUpdate(this, new CellEventArgs(cell));
        }
    }
}
