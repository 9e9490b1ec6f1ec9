' Stand-in for the host's esriVersionAccess enumeration (geodatabase).

Namespace ESRI.ArcGIS.Geodatabase
    Public Enum esriVersionAccess
        esriVersionAccessPrivate = 0
        esriVersionAccessPublic = 1
        esriVersionAccessProtected = 2
    End Enum
End Namespace
