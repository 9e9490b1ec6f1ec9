' Stand-in for the host's ILine3 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("483d00ba-8241-479f-b382-1e98888d43cc"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ILine3
        Inherits ILine2
    End Interface
End Namespace
