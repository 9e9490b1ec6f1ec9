' Stand-in for the host's IZAware interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("ac1ea2f8-ead9-4bb2-9397-df81cee4de4e"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IZAware
        Property ZAware As Boolean
        Sub DropZs()
    End Interface
End Namespace
