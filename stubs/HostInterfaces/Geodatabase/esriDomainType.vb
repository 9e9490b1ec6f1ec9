' Stand-in for the host's esriDomainType enumeration (geodatabase).

Namespace ESRI.ArcGIS.Geodatabase
    Public Enum esriDomainType
        esriDTRange = 1
        esriDTCodedValue = 2
    End Enum
End Namespace
