' Stand-in for the host's esriRowsType enumeration (geodatabase).

Namespace ESRI.ArcGIS.Geodatabase
    Public Enum esriRowsType
        esriRowsTypeFilter = 2
    End Enum
End Namespace
