' Stand-in for the host's IRaster interface (geodatabase: a raster).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("7C080A86-38BF-499F-B9CB-8080F40B9D9B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRaster
    End Interface
End Namespace
