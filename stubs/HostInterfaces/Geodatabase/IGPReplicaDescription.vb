' Stand-in for the host's IGPReplicaDescription interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("BBAFF8F0-7C6F-4808-ACA9-E3AE36EF168F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPReplicaDescription
        Property QueryGeometry As IGeometry
        Property SpatialRelation As esriSpatialRelEnum
        Property ModelType As esriReplicaModelType
        Property SingleGeneration As Boolean
        Property ReplicaDatasets As IGPReplicaDatasets
    End Interface
End Namespace
