' Stand-in for the host's IObjectClassExtension interface (geodatabase): marks an object class extension.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("AFFC6F2C-6DA3-4B67-B63A-6EFE6E021BE2"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IObjectClassExtension

    End Interface
End Namespace
