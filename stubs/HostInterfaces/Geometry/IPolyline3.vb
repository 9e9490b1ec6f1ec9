' Stand-in for the host's IPolyline3 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("ae58749b-e8cc-48a2-8578-8e1abc1ef85e"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPolyline3
        Inherits IPolyline2
    End Interface
End Namespace
