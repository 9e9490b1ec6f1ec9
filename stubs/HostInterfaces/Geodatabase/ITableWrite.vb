' Stand-in for the host's ITableWrite interface (geodatabase).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("ef0bc0aa-3218-4694-a0f0-94966fbd44b6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITableWrite
        Function InsertRows(useBuffering As Boolean) As ICursor
        Sub WriteRow(Row As IRow)
    End Interface
End Namespace
