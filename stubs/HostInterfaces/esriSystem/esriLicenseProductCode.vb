' Stand-in for the host's esriLicenseProductCode enumeration (system library).

Namespace ESRI.ArcGIS.esriSystem
    Public Enum esriLicenseProductCode
        esriLicenseProductCodeBasic = 40
        esriLicenseProductCodeStandard = 50
        esriLicenseProductCodeAdvanced = 60
    End Enum
End Namespace
