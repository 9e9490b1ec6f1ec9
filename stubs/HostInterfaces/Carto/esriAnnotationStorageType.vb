' Stand-in for the host's esriAnnotationStorageType enumeration (Carto).

Namespace ESRI.ArcGIS.Carto
    Public Enum esriAnnotationStorageType
        esriMapAnnotation = 0
        esriDatabaseAnnotation = 1
    End Enum
End Namespace
