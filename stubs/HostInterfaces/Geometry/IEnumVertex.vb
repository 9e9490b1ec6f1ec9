' Stand-in for the host's IEnumVertex interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("efcbde27-9d44-4626-ab68-f735b1f2c4df"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumVertex
        Sub [Next](<Out> ByRef outVertex As IPoint, <Out> ByRef partIndex As Integer, <Out> ByRef vertexIndex As Integer)
        Sub Reset()
    End Interface
End Namespace
