' Stand-in for the host's esriScaleBarResizeHint enumeration (Carto).

Namespace ESRI.ArcGIS.Carto
    Public Enum esriScaleBarResizeHint
        esriScaleBarFixed = 0
        esriScaleBarAutoDivision = 1
        esriScaleBarAutoDivisions = 2
    End Enum
End Namespace
