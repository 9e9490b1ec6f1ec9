' Stand-in for the host's esriSRProjCSType enumeration (geometry).

Namespace ESRI.ArcGIS.Geometry
    Public Enum esriSRProjCSType
        esriSRProjCS_World_PlateCarree = 54001
        esriSRProjCS_World_Mercator = 54004
        esriSRProjCS_Sphere_Mercator = 53004
        esriSRProjCS_Sphere_AzimuthalEquidistant = 53032
    End Enum
End Namespace
