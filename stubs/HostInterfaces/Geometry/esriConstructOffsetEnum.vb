' Stand-in for the host's esriConstructOffsetEnum enumeration (geometry).

Namespace ESRI.ArcGIS.Geometry
    Public Enum esriConstructOffsetEnum
        esriConstructOffsetMitered = 1
        esriConstructOffsetBevel = 2
        esriConstructOffsetRounded = 4
        esriConstructOffsetSimple = 8
    End Enum
End Namespace
