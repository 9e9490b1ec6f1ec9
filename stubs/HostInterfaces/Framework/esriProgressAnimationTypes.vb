' Stand-in for the host's esriProgressAnimationTypes enumeration (Framework).

Namespace ESRI.ArcGIS.Framework
    Public Enum esriProgressAnimationTypes
        esriProgressSpiral = 0
        esriProgressGlobe = 1
        esriDownloadFile = 2
        esriProgressGlobeAnimation = 3
    End Enum
End Namespace
