' Stand-in for the host's esriBasicOverposterWeight enumeration (Carto).

Namespace ESRI.ArcGIS.Carto
    Public Enum esriBasicOverposterWeight
        esriNoWeight = 0
        esriLowWeight = 1
        esriMediumWeight = 2
        esriHighWeight = 3
    End Enum
End Namespace
