' Stand-in for the host's IEnumTopologyEdge interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("b93b3dd6-6e71-49b6-be32-f6d1440a70f0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumTopologyEdge
        Function [Next]() As ITopologyEdge
        Sub Reset()
        ReadOnly Property Count As Integer
    End Interface
End Namespace
