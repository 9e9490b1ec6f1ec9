' Stand-in for the host's esriCurveDensifyMethod enumeration (geometry).

Namespace ESRI.ArcGIS.Geometry
    Public Enum esriCurveDensifyMethod
        esriCurveDensifyByLength = 0
        esriCurveDensifyByDeviation = 1
        esriCurveDensifyByAngle = 2
    End Enum
End Namespace
