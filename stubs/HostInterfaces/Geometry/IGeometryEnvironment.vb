' Stand-in for the host's IGeometryEnvironment interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("61743490-3dcf-4aea-b8bd-90c4cfc4186f"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGeometryEnvironment
    End Interface
End Namespace
