' Stand-in for the host's IReplicaFilterDescriptionEdit interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("9B61B73F-78C6-418C-BBE4-060BD19B1A1A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IReplicaFilterDescriptionEdit
        Property Geometry As IGeometry
        Property SpatialRelation As esriSpatialRelEnum
        Property TableUsesDefQuery(Index As Integer) As Boolean
        Property TableDefQuery(Index As Integer) As String
        Property TableUsesQueryGeometry(Index As Integer) As Boolean
        Property RowsType(Index As Integer) As esriRowsType
    End Interface
End Namespace
