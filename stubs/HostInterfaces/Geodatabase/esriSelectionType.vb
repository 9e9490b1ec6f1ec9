' Stand-in for the host's esriSelectionType enumeration (geodatabase).

Namespace ESRI.ArcGIS.Geodatabase
    Public Enum esriSelectionType
        esriSelectionTypeIDSet = 1
        esriSelectionTypeSnapshot = 2
        esriSelectionTypeHybrid = 3
    End Enum
End Namespace
