' Stand-in for the host's IPolyline2 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("5b6ac759-0707-4f59-96ff-97a0e6bd9e9f"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPolyline2
        Inherits IPolyline
    End Interface
End Namespace
