' Stand-in for the host's ISpatialReferenceFactory2 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("5b735e99-43b9-46e4-bdba-fd08ec5293f5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISpatialReferenceFactory2
        Inherits ISpatialReferenceFactory
    End Interface
End Namespace
