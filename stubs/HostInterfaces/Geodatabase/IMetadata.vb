' Stand-in for the host's IMetadata interface (geodatabase): an object that carries metadata (the nautical metadata is one).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("C2342EC0-38E3-430D-B8D8-2924F83231F4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IMetadata
    End Interface
End Namespace
