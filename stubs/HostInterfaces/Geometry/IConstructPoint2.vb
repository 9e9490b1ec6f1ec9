' Stand-in for the host's IConstructPoint2 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("47d0c492-61e9-4cdf-aff3-bbf02d3c1043"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IConstructPoint2
        Inherits IConstructPoint
    End Interface
End Namespace
