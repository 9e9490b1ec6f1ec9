' Stand-in for the host's esriGPMessageSeverity enumeration (geodatabase).

Namespace ESRI.ArcGIS.Geodatabase
    Public Enum esriGPMessageSeverity
        esriGPMessageSeverityInformative = 0
        esriGPMessageSeverityWarning = 1
        esriGPMessageSeverityError = 2
    End Enum
End Namespace
