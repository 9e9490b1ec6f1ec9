// Stand-in for the vendor's graphic table engine generic table template coclass: rows and columns (sizes in points),
// each cell's content elements and borders (a border not set takes the default border symbol), and merged ranges
// of cells; optimal sizes are measured from the cells' texts.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Display;

namespace ESRI.Production.Engine
{
    public class GteGenericTableTemplateClass : IGteGenericTableTemplate, GteGenericTableTemplate
    {
        internal class Cell
        {
            public readonly GteCellContentElementsClass Content = new GteCellContentElementsClass();
            public readonly Dictionary<gteBorderType, ILineSymbol> Borders = new Dictionary<gteBorderType, ILineSymbol>();
        }

        private readonly List<double> m_rowHeights = new List<double>();
        private readonly List<double> m_columnWidths = new List<double>();
        private readonly List<List<Cell>> m_cells = new List<List<Cell>>();
        private readonly List<IGteCellsRange> m_merged = new List<IGteCellsRange>();

        /// <summary>Rows and columns get this size (points) when added.</summary>
        internal const double DefaultSize = 20.0;

        public GteGenericTableTemplateClass()
        {
            DefaultBorderSymbol = DisplayUtilities.Symbol_BuildLineSymbol(1, esriSimpleLineStyle.esriSLSSolid, 0, 0, 0);
        }

        public int RowsCount { get { return m_rowHeights.Count; } }
        public int ColumnsCount { get { return m_columnWidths.Count; } }
        public ILineSymbol DefaultBorderSymbol { get; set; }

        public double get_RowHeight(int Index) { return m_rowHeights[Index]; }
        public void set_RowHeight(int Index, double Value) { m_rowHeights[Index] = Value; }
        public double get_ColumnWidth(int Index) { return m_columnWidths[Index]; }
        public void set_ColumnWidth(int Index, double Value) { m_columnWidths[Index] = Value; }

        public void Empty()
        {
            m_rowHeights.Clear();
            m_columnWidths.Clear();
            m_cells.Clear();
            m_merged.Clear();
        }

        public void AddRows(int iCount)
        {
            InsertRows(m_rowHeights.Count, iCount);
        }

        public void InsertRows(int iIndex, int iCount)
        {
            for (int i = 0; i < iCount; i++)
            {
                List<Cell> row = new List<Cell>();
                for (int c = 0; c < m_columnWidths.Count; c++)
                    row.Add(new Cell());
                m_rowHeights.Insert(iIndex + i, DefaultSize);
                m_cells.Insert(iIndex + i, row);
            }
            foreach (IGteCellsRange ipRange in m_merged)
                if (ipRange.StartRowIndex >= iIndex)
                    ipRange.StartRowIndex += iCount;
        }

        public void InsertColumns(int iIndex, int iCount)
        {
            for (int i = 0; i < iCount; i++)
            {
                m_columnWidths.Insert(iIndex + i, DefaultSize);
                foreach (List<Cell> row in m_cells)
                    row.Insert(iIndex + i, new Cell());
            }
        }

        public void AddColumns(int iCount)
        {
            for (int i = 0; i < iCount; i++)
            {
                m_columnWidths.Add(DefaultSize);
                foreach (List<Cell> row in m_cells)
                    row.Add(new Cell());
            }
        }

        internal Cell CellAt(int iRow, int iColumn)
        {
            return m_cells[iRow][iColumn];
        }

        public IGteCellContentElements GetCellContent(int iRow, int iColumn)
        {
            return m_cells[iRow][iColumn].Content;
        }

        /// <summary>Sets the symbol of each border the flags name (a null symbol draws no border there).</summary>
        public void SetCellBorder(int iRow, int iColumn, gteBorderType eBorder, ILineSymbol ipSymbol)
        {
            Cell oCell = m_cells[iRow][iColumn];
            foreach (gteBorderType eSide in new[] { gteBorderType.Left, gteBorderType.Top, gteBorderType.Right, gteBorderType.Bottom })
                if ((eBorder & eSide) == eSide)
                    oCell.Borders[eSide] = ipSymbol;
        }

        /// <summary>The symbol of a border of a cell (the default border symbol when none was set).</summary>
        internal ILineSymbol BorderSymbol(int iRow, int iColumn, gteBorderType eSide)
        {
            ILineSymbol ipSymbol;
            return m_cells[iRow][iColumn].Borders.TryGetValue(eSide, out ipSymbol) ? ipSymbol : DefaultBorderSymbol;
        }

        /// <summary>Merges the range, taking in the merged ranges that lie within it (false when it is outside the table or
        /// overlaps another merged range only in part).</summary>
        public bool MergeCellsRange(IGteCellsRange ipRange)
        {
            if (ipRange.StartRowIndex < 0 || ipRange.StartColumnIndex < 0 || ipRange.RowsCount < 1 || ipRange.ColumnsCount < 1
                || ipRange.StartRowIndex + ipRange.RowsCount > RowsCount || ipRange.StartColumnIndex + ipRange.ColumnsCount > ColumnsCount)
                return false;
            foreach (IGteCellsRange ipOther in m_merged)
                if (Overlaps(ipOther, ipRange) && !Within(ipOther, ipRange))
                    return false;
            m_merged.RemoveAll(ipOther => Within(ipOther, ipRange));
            m_merged.Add(new GteCellsRangeClass
            {
                StartRowIndex = ipRange.StartRowIndex,
                StartColumnIndex = ipRange.StartColumnIndex,
                RowsCount = ipRange.RowsCount,
                ColumnsCount = ipRange.ColumnsCount
            });
            return true;
        }

        private static bool Within(IGteCellsRange a, IGteCellsRange b)
        {
            return a.StartRowIndex >= b.StartRowIndex && a.StartRowIndex + a.RowsCount <= b.StartRowIndex + b.RowsCount
                && a.StartColumnIndex >= b.StartColumnIndex && a.StartColumnIndex + a.ColumnsCount <= b.StartColumnIndex + b.ColumnsCount;
        }

        private static bool Overlaps(IGteCellsRange a, IGteCellsRange b)
        {
            return a.StartRowIndex < b.StartRowIndex + b.RowsCount && b.StartRowIndex < a.StartRowIndex + a.RowsCount
                && a.StartColumnIndex < b.StartColumnIndex + b.ColumnsCount && b.StartColumnIndex < a.StartColumnIndex + a.ColumnsCount;
        }

        /// <summary>The merged range holding the cell, or the cell alone.</summary>
        public IGteCellsRange GetMergedRange(int iRow, int iColumn)
        {
            foreach (IGteCellsRange ipRange in m_merged)
                if (iRow >= ipRange.StartRowIndex && iRow < ipRange.StartRowIndex + ipRange.RowsCount
                    && iColumn >= ipRange.StartColumnIndex && iColumn < ipRange.StartColumnIndex + ipRange.ColumnsCount)
                    return new GteCellsRangeClass { StartRowIndex = ipRange.StartRowIndex, StartColumnIndex = ipRange.StartColumnIndex, RowsCount = ipRange.RowsCount, ColumnsCount = ipRange.ColumnsCount };
            return new GteCellsRangeClass { StartRowIndex = iRow, StartColumnIndex = iColumn, RowsCount = 1, ColumnsCount = 1 };
        }

        /// <summary>The widest text (points) of the column's cells in the rows given.</summary>
        public double CalcColumnOptimalWidth(int iColumn, int iStartRow, int iEndRow, bool bIncludeMargins)
        {
            double dMax = 0;
            for (int r = Math.Max(0, iStartRow); r <= Math.Min(iEndRow, RowsCount - 1); r++)
                dMax = Math.Max(dMax, ContentSize(r, iColumn, bIncludeMargins, true));
            return dMax;
        }

        /// <summary>The tallest text (points) of the row's cells in the columns given.</summary>
        public double CalcRowOptimalHeight(int iRow, int iStartColumn, int iEndColumn, bool bIncludeMargins)
        {
            double dMax = 0;
            for (int c = Math.Max(0, iStartColumn); c <= Math.Min(iEndColumn, ColumnsCount - 1); c++)
                dMax = Math.Max(dMax, ContentSize(iRow, c, bIncludeMargins, false));
            return dMax;
        }

        /// <summary>The width (or height) of a cell's texts: the widest of them, or their heights stacked.</summary>
        private double ContentSize(int iRow, int iColumn, bool bIncludeMargins, bool bWidth)
        {
            GteCellContentElementsClass oContent = m_cells[iRow][iColumn].Content;
            double dSize = 0;
            for (int i = 0; i < oContent.ElementsCount; i++)
            {
                GteCellTextElementClass oText = oContent.get_element(i) as GteCellTextElementClass;
                if (oText == null)
                    continue;
                double dWidth, dHeight;
                oText.Measure(bIncludeMargins, out dWidth, out dHeight);
                dSize = bWidth ? Math.Max(dSize, dWidth) : dSize + dHeight;
            }
            return dSize;
        }
    }
}
