' Stand-in for the host's esriReplicaModelType enumeration (geodatabase).

Namespace ESRI.ArcGIS.Geodatabase
    Public Enum esriReplicaModelType
        esriModelTypeSimple = 1
    End Enum
End Namespace
