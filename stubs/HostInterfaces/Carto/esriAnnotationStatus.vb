' Stand-in for the host's esriAnnotationStatus enumeration (Carto).

Namespace ESRI.ArcGIS.Carto
    Public Enum esriAnnotationStatus
        esriAnnoStatusPlaced = 0
        esriAnnoStatusUnplaced = 1
    End Enum
End Namespace
