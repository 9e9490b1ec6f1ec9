' Stand-in for the host's IGPReplicaDataset interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("8D037159-A7DD-4FCA-92B1-64DA9B2DFD90"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPReplicaDataset
        Property Name As String
        Property IsPrivate As Boolean
        Property DatasetType As esriDatasetType
        Property UseGeometry As Boolean
        Property RowsType As esriRowsType
        Property DefQuery As String
    End Interface
End Namespace
