' Stand-in for the host's esriTextVerticalAlignment enumeration (Display).

Namespace ESRI.ArcGIS.Display
    Public Enum esriTextVerticalAlignment
        esriTVABottom = 3
        esriTVATop = 0
        esriTVACenter = 1
        esriTVABaseline = 2
    End Enum
End Namespace
