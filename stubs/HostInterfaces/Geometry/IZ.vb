' Stand-in for the host's IZ interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("94f86754-6114-4a6e-b7ec-7f87c08b6f17"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IZ
        Sub SetConstantZ(Z As Double)
    End Interface
End Namespace
