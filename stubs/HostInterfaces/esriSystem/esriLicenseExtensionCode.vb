' Stand-in for the host's esriLicenseExtensionCode enumeration (system library).

Namespace ESRI.ArcGIS.esriSystem
    Public Enum esriLicenseExtensionCode
        esriLicenseExtensionCodeAviationCharting = 1
        esriLicenseExtensionCodeAviationAirports = 2
    End Enum
End Namespace
