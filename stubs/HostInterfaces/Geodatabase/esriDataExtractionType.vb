' Stand-in for the host's esriDataExtractionType enumeration (geodatabase).

Namespace ESRI.ArcGIS.Geodatabase
    Public Enum esriDataExtractionType
        esriDataExtraction = 1
    End Enum
End Namespace
