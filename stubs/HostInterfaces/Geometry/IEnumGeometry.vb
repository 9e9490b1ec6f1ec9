' Stand-in for the host's IEnumGeometry interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("7e135556-97d5-49fd-a14a-dc4e7dec98f5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumGeometry
        ReadOnly Property Count As Integer
        Function [Next]() As IGeometry
        Sub Reset()
    End Interface
End Namespace
