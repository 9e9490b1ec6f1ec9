' Stand-in for the host's IReplicaDescription interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("413DB689-DF75-4AF8-BE4F-C1050A027F79"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IReplicaDescription
        Sub Init(SourceNames As IEnumName, TargetWorkspaceName As IWorkspaceName, UseQueryGeometry As Boolean, ExtractionType As esriDataExtractionType)
        Property ReplicaModelType As esriReplicaModelType
        ReadOnly Property TableNameCount As Integer
        ReadOnly Property TableName(Index As Integer) As IName
    End Interface
End Namespace
