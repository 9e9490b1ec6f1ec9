' Stand-in for the host's IRing interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("17fe195f-d943-4e05-a2ea-80bf988086e9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRing
        Inherits IPath
        Sub Close()
    End Interface
End Namespace
