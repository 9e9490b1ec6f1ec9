' Stand-in for the host's esriRelCardinality enumeration (geodatabase).

Namespace ESRI.ArcGIS.Geodatabase
    Public Enum esriRelCardinality
        esriRelCardinalityOneToOne = 1
        esriRelCardinalityOneToMany = 2
        esriRelCardinalityManyToMany = 3
    End Enum
End Namespace
