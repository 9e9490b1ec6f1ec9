' Stand-in for the host's esriArcOrientation enumeration (geometry).

Namespace ESRI.ArcGIS.Geometry
    Public Enum esriArcOrientation
        esriArcClockwise = 0
        esriArcCounterClockwise = 1
        esriArcMinor = 2
        esriArcMajor = 3
    End Enum
End Namespace
