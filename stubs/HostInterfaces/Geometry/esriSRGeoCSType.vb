' Stand-in for the host's esriSRGeoCSType enumeration (geometry).

Namespace ESRI.ArcGIS.Geometry
    Public Enum esriSRGeoCSType
        esriSRGeoCS_GRS1980 = 4019
        esriSRGeoCS_NAD1983 = 4269
        esriSRGeoCS_WGS1984 = 4326
    End Enum
End Namespace
