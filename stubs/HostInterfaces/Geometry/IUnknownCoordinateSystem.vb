' Stand-in for the host's IUnknownCoordinateSystem interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("03ff7d78-159e-4d0d-afe9-c25b9acc609b"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IUnknownCoordinateSystem
        Inherits ISpatialReference
    End Interface
End Namespace
