' Stand-in for the host's esriDirectionUnits enum (geometry).
Namespace ESRI.ArcGIS.Geometry
    Public Enum esriDirectionUnits
        esriDURadians = 0
        esriDUDecimalDegrees = 1
        esriDUDegreesMinutesSeconds = 2
        esriDUGradians = 3
        esriDUGons = 4
        esriDUDegrees = 5
    End Enum
End Namespace
