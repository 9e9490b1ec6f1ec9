' Stand-in for the host's ILine2 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("1f2e89ca-9d2a-4c70-b1a4-bf95f5a5a094"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ILine2
        Inherits ILine
    End Interface
End Namespace
