' Stand-in for the host's ITopologyGraph4 interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("1e87e0fb-d5c5-4dbc-9bc5-6b1a9af4a473"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITopologyGraph4
        Inherits ITopologyGraph
    End Interface
End Namespace
