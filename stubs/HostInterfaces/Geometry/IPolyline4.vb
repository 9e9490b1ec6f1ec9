' Stand-in for the host's IPolyline4 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("fc922dc2-8786-4932-b89e-2f46610f57e2"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPolyline4
        Inherits IPolyline
    End Interface
End Namespace
