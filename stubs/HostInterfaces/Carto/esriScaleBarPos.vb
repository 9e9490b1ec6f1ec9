' Stand-in for the host's esriScaleBarPos enumeration (Carto).

Namespace ESRI.ArcGIS.Carto
    Public Enum esriScaleBarPos
        esriScaleBarBeforeLabels = 0
        esriScaleBarAfterLabels = 1
        esriScaleBarBeforeBar = 2
        esriScaleBarAfterBar = 3
        esriScaleBarAbove = 4
        esriScaleBarBelow = 5
    End Enum
End Namespace
