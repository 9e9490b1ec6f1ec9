' Stand-in for the vendor's product catalog's permission levels.
Namespace ESRI.Production.Engine
    Public Enum pcatPermissionLevel
        pcatPermissionReadOnly = 0
        pcatPermissionReadWrite = 1
    End Enum
End Namespace
