' Stand-in for the host's esriWorkspaceType enumeration (geodatabase).

Namespace ESRI.ArcGIS.Geodatabase
    Public Enum esriWorkspaceType
        esriFileSystemWorkspace = 0
        esriLocalDatabaseWorkspace = 1
        esriRemoteDatabaseWorkspace = 2
    End Enum
End Namespace
