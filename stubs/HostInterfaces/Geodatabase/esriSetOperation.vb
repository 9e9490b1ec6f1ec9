' Stand-in for the host's esriSetOperation enumeration (geodatabase).

Namespace ESRI.ArcGIS.Geodatabase
    Public Enum esriSetOperation
        esriSetUnion = 1
        esriSetIntersection = 2
        esriSetDifference = 3
        esriSetSymDifference = 4
        esriSetOperationUnion = 1
    End Enum
End Namespace
