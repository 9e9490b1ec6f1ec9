' Stand-in for the host's esriRelRole enumeration (geodatabase).

Namespace ESRI.ArcGIS.Geodatabase
    Public Enum esriRelRole
        esriRelRoleAny = 1
        esriRelRoleOrigin = 2
        esriRelRoleDestination = 3
    End Enum
End Namespace
