' Stand-in for the host's ISpatialReferenceFactory3 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("59e7d7b0-f94b-4959-949a-67803d023e30"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISpatialReferenceFactory3
        Inherits ISpatialReferenceFactory2
    End Interface
End Namespace
