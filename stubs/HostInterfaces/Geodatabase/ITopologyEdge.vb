' Stand-in for the host's ITopologyEdge interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    ''' <summary>
    ''' No FromNode or ToNode here, unlike the host interface.
    ''' </summary>
    <ComImport, Guid("52724c10-6c95-4b1f-bceb-db01dec19d1b"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITopologyEdge
        Property Visited As Boolean
        ReadOnly Property Geometry As IGeometry
        ReadOnly Property LeftParents(bUseSelection As Boolean) As IEnumTopologyParent
        ReadOnly Property RightParents(bUseSelection As Boolean) As IEnumTopologyParent
        ReadOnly Property Parents As IEnumTopologyParent
    End Interface
End Namespace
