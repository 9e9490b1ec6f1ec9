' Stand-in for the host's ICursor interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("68301A28-A281-46E8-8813-4D03EEC4A277"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICursor
        ReadOnly Property Fields As IFields
        Function FindField(Name As String) As Integer
        Function NextRow() As IRow
        Function InsertRow(buffer As IRowBuffer) As Object
        Sub UpdateRow(Row As IRow)
        Sub DeleteRow()
        Sub Flush()
    End Interface
End Namespace
