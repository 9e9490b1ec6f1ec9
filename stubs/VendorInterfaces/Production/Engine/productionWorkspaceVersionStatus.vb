' Stand-in for the vendor's framework's states of a production workspace's schema version.
Namespace ESRI.Production.Engine
    Public Enum productionWorkspaceVersionStatus
        productionDBVersionUpToDate = 0
        productionDBVersionOutOfDate = 1
        productionDBVersionNotSupported = 2
    End Enum
End Namespace
