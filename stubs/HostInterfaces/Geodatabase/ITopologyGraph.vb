' Stand-in for the host's ITopologyGraph interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    ''' <summary>
    ''' No Nodes here, unlike the host interface.
    ''' </summary>
    <ComImport, Guid("6f1653e4-5eba-442e-a674-3506adaad8a8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITopologyGraph
        ReadOnly Property Edges As IEnumTopologyEdge
        Sub Build(pExtent As IEnvelope, bOnlyDirtyArea As Boolean)
    End Interface
End Namespace
