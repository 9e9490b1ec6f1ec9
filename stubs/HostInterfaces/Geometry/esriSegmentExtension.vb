' Stand-in for the host's esriSegmentExtension enumeration (geometry).

Namespace ESRI.ArcGIS.Geometry
    Public Enum esriSegmentExtension
        esriNoExtension = 0
        esriExtendTangentAtFrom = 1
        esriExtendPerpendicularAtFrom = 2
        esriExtendEmbeddedAtFrom = 4
        esriExtendAtFrom = 7
        esriExtendTangentAtTo = 8
        esriExtendTangents = 9
        esriExtendPerpendicularAtTo = 16
        esriExtendEmbeddedAtTo = 32
        esriExtendEmbedded = 36
        esriExtendAtTo = 56
    End Enum
End Namespace
