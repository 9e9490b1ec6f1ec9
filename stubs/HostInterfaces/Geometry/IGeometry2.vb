' Stand-in for the host's IGeometry2 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("2cbb2a13-7452-4213-a7b5-cfb88f27a937"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGeometry2
        Inherits IGeometry
    End Interface
End Namespace
