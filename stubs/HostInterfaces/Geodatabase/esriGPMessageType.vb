' Stand-in for the host's esriGPMessageType enumeration (geodatabase).

Namespace ESRI.ArcGIS.Geodatabase
    Public Enum esriGPMessageType
        esriGPMessageTypeInformative = 0
        esriGPMessageTypeDefinition = 1
        esriGPMessageTypeStart = 2
        esriGPMessageTypeStopped = 3
        esriGPMessageTypeWarning = 50
        esriGPMessageTypeError = 100
        esriGPMessageTypeEmpty = 101
        esriGPMessageTypeGDBError = 102
        esriGPMessageTypeProcessDefinition = 200
        esriGPMessageTypeProcessStart = 201
        esriGPMessageTypeProcessStop = 202
        esriGPMessageTypeAbort = 300
    End Enum
End Namespace
