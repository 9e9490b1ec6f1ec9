' Stand-in for the host's IProjection interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("240e4248-3aca-4f47-8a86-47661c6c1630"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IProjection
        ReadOnly Property Name As String
        ReadOnly Property FactoryCode As Integer
    End Interface
End Namespace
