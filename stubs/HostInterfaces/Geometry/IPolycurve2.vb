' Stand-in for the host's IPolycurve2 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("403bd1a1-648e-4487-b8ae-3878f5ac8f20"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPolycurve2
        Inherits IPolycurve
    End Interface
End Namespace
