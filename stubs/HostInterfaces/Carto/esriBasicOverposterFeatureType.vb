' Stand-in for the host's esriBasicOverposterFeatureType enumeration (Carto).

Namespace ESRI.ArcGIS.Carto
    Public Enum esriBasicOverposterFeatureType
        esriOverposterPoint = 0
        esriOverposterPolyline = 1
        esriOverposterPolygon = 2
    End Enum
End Namespace
