' Stand-in for the host's esriViewDrawPhase enumeration (Carto).

Namespace ESRI.ArcGIS.Carto
    Public Enum esriViewDrawPhase
        esriViewGraphics = 8
        esriViewGeoSelection = 4
        esriViewGeography = 2
        esriViewBackground = 1
        esriViewGraphicSelection = 16
        esriViewNone = 0
        esriViewForeground = 32
    End Enum
End Namespace
