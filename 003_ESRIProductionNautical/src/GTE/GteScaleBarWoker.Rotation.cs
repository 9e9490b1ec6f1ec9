using ESRI.ArcGIS.Display;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical.GTE
{
	public sealed partial class GTEScaleBarWoker
	{
		/// <summary>
		/// Points the delegates at the template: a horizontal bar has its levels in rows and its cells in
		/// columns; a vertical one has its levels in columns and its cells in rows counted from the bottom.
		/// </summary>
		private void SetRotationSupport()
		{
			if (IsHorizontal)
			{
				m_setLevelHeightSizeDelegate = (i, dSize) => m_ipGteGenericTableTemplate.RowHeight[i] = dSize;
				m_setCellWidthSizeDelegate = (i, dSize) => m_ipGteGenericTableTemplate.ColumnWidth[i] = dSize;
				m_setCellBorderDelegate = (i, j, eBorderType, ipBorderSymbol) => m_ipGteGenericTableTemplate.SetCellBorder(i, j, eBorderType, ipBorderSymbol);
				m_getCellContentDelegate = (i, j) => m_ipGteGenericTableTemplate.GetCellContent(i, j);
				m_insertCell = (intIndex, intCount) => m_ipGteGenericTableTemplate.InsertColumns(intIndex, intCount);
			}
			else
			{
				m_setLevelHeightSizeDelegate = (i, dSize) => m_ipGteGenericTableTemplate.ColumnWidth[i] = dSize;
				m_setCellWidthSizeDelegate = SetReversedRowHeight;
				m_setCellBorderDelegate = SetReversedCellBorder;
				m_getCellContentDelegate = GetReversedCellContent;
				m_insertCell = InsertReversedRows;
			}
		}
	}
}
