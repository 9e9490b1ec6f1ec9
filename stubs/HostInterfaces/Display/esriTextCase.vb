' Stand-in for the host's esriTextCase enumeration (Display).

Namespace ESRI.ArcGIS.Display
    Public Enum esriTextCase
        esriTCNormal = 0
        esriTCLowercase = 1
        esriTCAllCaps = 2
        esriTCSmallCaps = 3
    End Enum
End Namespace
