' Stand-in for the host's IConstructCircularArc2 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("a11b0e0e-67e9-4576-b49d-bd0bde3939b3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IConstructCircularArc2
        Inherits IConstructCircularArc
    End Interface
End Namespace
