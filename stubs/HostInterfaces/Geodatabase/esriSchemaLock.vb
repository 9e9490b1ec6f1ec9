' Stand-in for the host's esriSchemaLock enumeration (geodatabase).

Namespace ESRI.ArcGIS.Geodatabase
    Public Enum esriSchemaLock
        esriSharedSchemaLock = 1
        esriExclusiveSchemaLock = 2
    End Enum
End Namespace
