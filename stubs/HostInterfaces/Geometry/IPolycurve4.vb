' Stand-in for the host's IPolycurve4 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("c0070ae4-e4b4-44be-ac85-1348aeaf4452"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPolycurve4
        Inherits IPolycurve2
    End Interface
End Namespace
