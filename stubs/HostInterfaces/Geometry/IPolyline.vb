' Stand-in for the host's IPolyline interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("714776b9-2402-46da-bfab-72c2e7255f62"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPolyline
        Inherits IPolycurve
        Sub SimplifyNetwork()
    End Interface
End Namespace
