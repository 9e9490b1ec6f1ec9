' Stand-in for the host's esriGeometryDimension enumeration (geometry).

Namespace ESRI.ArcGIS.Geometry
    Public Enum esriGeometryDimension
        esriGeometryNoDimension = -1
        esriGeometry0Dimension = 1
        esriGeometry1Dimension = 2
        esriGeometry2Dimension = 4
        esriGeometry25Dimension = 5
        esriGeometry3Dimension = 6
    End Enum
End Namespace
