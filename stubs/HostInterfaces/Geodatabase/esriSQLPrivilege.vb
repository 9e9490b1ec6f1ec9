' Stand-in for the host's esriSQLPrivilege enumeration (geodatabase).

Namespace ESRI.ArcGIS.Geodatabase
    Public Enum esriSQLPrivilege
        esriSelectPrivilege = 1
        esriUpdatePrivilege = 2
        esriInsertPrivilege = 4
        esriDeletePrivilege = 8
    End Enum
End Namespace
