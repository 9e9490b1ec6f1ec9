' Stand-in for the host's esriScaleBarFrequency enumeration (Carto).

Namespace ESRI.ArcGIS.Carto
    Public Enum esriScaleBarFrequency
        esriScaleBarNone = 0
        esriScaleBarOne = 1
        esriScaleBarMajorDivisions = 2
        esriScaleBarDivisions = 3
        esriScaleBarDivisionsAndFirstMidpoint = 4
        esriScaleBarDivisionsAndFirstSubdivisions = 5
        esriScaleBarDivisionsAndSubdivisions = 6
    End Enum
End Namespace
