' Stand-in for the host's esriSRUnitType enumeration (geometry).

Namespace ESRI.ArcGIS.Geometry
    Public Enum esriSRUnitType
        esriSRUnit_Meter = 9001
        esriSRUnit_Foot = 9002
        esriSRUnit_NauticalMile = 9030
        esriSRUnit_Kilometer = 9036
        esriSRUnit_Radian = 9101
        esriSRUnit_Degree = 9102
    End Enum
End Namespace
