' Stand-in for the host's esriOverposterPointPlacementMethod enumeration (Carto).

Namespace ESRI.ArcGIS.Carto
    Public Enum esriOverposterPointPlacementMethod
        esriAroundPoint = 0
        esriOnTopPoint = 1
        esriSpecifiedAngles = 2
        esriRotationField = 3
    End Enum
End Namespace
