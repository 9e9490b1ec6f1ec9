' Stand-in for the host's IGPReplicaDatasets interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("8C491C4F-423A-440A-A34A-428089ADF81C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPReplicaDatasets
        ReadOnly Property Count As Integer
        ReadOnly Property Element(Index As Integer) As IGPReplicaDataset
        Sub Add(ReplicaDataset As IGPReplicaDataset)
    End Interface
End Namespace
