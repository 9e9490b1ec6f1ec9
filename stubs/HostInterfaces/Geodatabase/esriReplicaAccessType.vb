' Stand-in for the host's esriReplicaAccessType enumeration (geodatabase).

Namespace ESRI.ArcGIS.Geodatabase
    Public Enum esriReplicaAccessType
        esriReplicaAccessNone = 0
    End Enum
End Namespace
