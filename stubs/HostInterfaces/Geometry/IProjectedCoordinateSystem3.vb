' Stand-in for the host's IProjectedCoordinateSystem3 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("94a43cdd-40d2-4b0f-bd29-375d1c77c475"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IProjectedCoordinateSystem3
        Inherits IProjectedCoordinateSystem2
    End Interface
End Namespace
