' Stand-in for the host's esriSelectionOption enumeration (geodatabase).

Namespace ESRI.ArcGIS.Geodatabase
    Public Enum esriSelectionOption
        esriSelectionOptionNormal = 1
        esriSelectionOptionOnlyOne = 2
        esriSelectionOptionEmpty = 3
    End Enum
End Namespace
