' Stand-in for the host's IGeometryBag interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("e99940c3-7ddc-4fa3-aa92-22b37d878bd1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGeometryBag
        Inherits IGeometry
    End Interface
End Namespace
