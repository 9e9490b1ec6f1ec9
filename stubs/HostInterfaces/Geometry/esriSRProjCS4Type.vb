' Stand-in for the host's esriSRProjCS4Type enumeration (geometry).

Namespace ESRI.ArcGIS.Geometry
    Public Enum esriSRProjCS4Type
        esriSRProjCS_WorldAzimuthalEquidistant = 54032
    End Enum
End Namespace
