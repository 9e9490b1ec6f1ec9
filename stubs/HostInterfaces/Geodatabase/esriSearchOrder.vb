' Stand-in for the host's esriSearchOrder enumeration (geodatabase).

Namespace ESRI.ArcGIS.Geodatabase
    Public Enum esriSearchOrder
        esriSearchOrderSpatial = 0
        esriSearchOrderAttribute = 1
    End Enum
End Namespace
