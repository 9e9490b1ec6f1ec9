' Stand-in for the host's esriGeodeticType enumeration (geometry).

Namespace ESRI.ArcGIS.Geometry
    Public Enum esriGeodeticType
        esriGeodeticTypeGeodesic = 1
        esriGeodeticTypeLoxodrome = 2
        esriGeodeticTypeGreatElliptic = 3
        esriGeodeticTypeNormalSection = 4
        esriGeodeticTypeShapePreserving = 5
        esriGeodeticTypeRhumbLine = 6
    End Enum
End Namespace
