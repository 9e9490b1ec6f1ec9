' Stand-in for the vendor's graphic table engine's table template (rows and columns with sizes in points, cell contents, borders and merged ranges).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("AA697B1A-DBDA-4515-8A05-348277BF37BD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGteGenericTableTemplate
        ReadOnly Property RowsCount As Integer
        ReadOnly Property ColumnsCount As Integer
        Property RowHeight(Index As Integer) As Double
        Property ColumnWidth(Index As Integer) As Double
        Property DefaultBorderSymbol As Global.ESRI.ArcGIS.Display.ILineSymbol
        Sub Empty()
        Sub AddRows(iCount As Integer)
        Sub AddColumns(iCount As Integer)
        Sub InsertRows(iIndex As Integer, iCount As Integer)
        Sub InsertColumns(iIndex As Integer, iCount As Integer)
        Function GetCellContent(iRow As Integer, iColumn As Integer) As IGteCellContentElements
        Sub SetCellBorder(iRow As Integer, iColumn As Integer, eBorder As gteBorderType, ipSymbol As Global.ESRI.ArcGIS.Display.ILineSymbol)
        Function MergeCellsRange(ipRange As IGteCellsRange) As Boolean
        Function GetMergedRange(iRow As Integer, iColumn As Integer) As IGteCellsRange
        Function CalcColumnOptimalWidth(iColumn As Integer, iStartRow As Integer, iEndRow As Integer, bIncludeMargins As Boolean) As Double
        Function CalcRowOptimalHeight(iRow As Integer, iStartColumn As Integer, iEndColumn As Integer, bIncludeMargins As Boolean) As Double
    End Interface
End Namespace
