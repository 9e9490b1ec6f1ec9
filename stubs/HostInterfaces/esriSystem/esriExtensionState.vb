' Stand-in for the host's esriExtensionState enumeration (system library).

Namespace ESRI.ArcGIS.esriSystem
    Public Enum esriExtensionState
        esriESEnabled = 1
        esriESDisabled = 2
        esriESUnavailable = 4
    End Enum
End Namespace
