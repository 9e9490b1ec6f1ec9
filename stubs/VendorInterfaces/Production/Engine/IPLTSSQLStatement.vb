' Stand-in for the vendor framework's IPLTSSQLStatement interface (a persisted query: tables and a where clause).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("FE8CA4E0-F325-4F1F-8828-036F66CD8088"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPLTSSQLStatement
        Property WhereClause As String
        ReadOnly Property TableCount As Integer
        ReadOnly Property Table(Index As Integer) As String
        Sub AddTable(TableName As String)
    End Interface
End Namespace
