' Stand-in for the reviewer library's result helper: fills a result's origin and notes.
Imports System.Runtime.InteropServices

Namespace ESRI.Reviewer.Public.Engine
    <ComImport, Guid("B469AD35-F39C-4B1F-A1E7-5E8742A7A467"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRevResultHelper
        Sub AddFeatureResultProperties(ByVal pResult As IRevResult, ByVal pGeometry As Global.ESRI.ArcGIS.Geometry.IGeometry, ByVal pResource As IRevResource)
        Sub PutNotes(ByVal pResult As IRevResult, ByVal sNotes As String)
    End Interface
End Namespace
