' Stand-in for the host's IPointCollection4 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("c965b0a4-9e98-4390-826e-e10c66d7a61d"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPointCollection4
        Inherits IPointCollection
    End Interface
End Namespace
