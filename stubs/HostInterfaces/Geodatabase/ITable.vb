' Stand-in for the host's ITable interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("743681E6-F378-4953-950C-04B069356401"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITable
        Inherits IClass
        Function CreateRow() As IRow
        Function GetRow(OID As Integer) As IRow
        Function GetRows(oids As Object, Recycling As Boolean) As ICursor
        Function CreateRowBuffer() As IRowBuffer
        Sub UpdateSearchedRows(QueryFilter As IQueryFilter, buffer As IRowBuffer)
        Sub DeleteSearchedRows(QueryFilter As IQueryFilter)
        Function RowCount(QueryFilter As IQueryFilter) As Integer
        Function Search(QueryFilter As IQueryFilter, Recycling As Boolean) As ICursor
        Function Update(QueryFilter As IQueryFilter, Recycling As Boolean) As ICursor
        Function Insert(useBuffering As Boolean) As ICursor
        Function [Select](QueryFilter As IQueryFilter, selType As esriSelectionType, selOption As esriSelectionOption, selectionContainer As IWorkspace) As ISelectionSet
    End Interface
End Namespace
