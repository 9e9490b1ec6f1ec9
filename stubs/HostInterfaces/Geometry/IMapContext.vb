' Stand-in for the host's IMapContext interface (geometry): the map context a representation is drawn in.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("F36A2AEE-E1F4-43A7-8458-DABCE1E543CF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IMapContext
    End Interface
End Namespace
