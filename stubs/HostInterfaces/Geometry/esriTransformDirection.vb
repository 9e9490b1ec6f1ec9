' Stand-in for the host's esriTransformDirection enumeration (geometry).

Namespace ESRI.ArcGIS.Geometry
    Public Enum esriTransformDirection
        esriTransformForward = 0
        esriTransformReverse = 1
    End Enum
End Namespace
