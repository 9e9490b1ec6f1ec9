' Stand-in for the host's esriTextDirection enumeration (Display).

Namespace ESRI.ArcGIS.Display
    Public Enum esriTextDirection
        esriTDHorizontal = 0
        esriTDAngle = 1
        esriTDVertical = 2
    End Enum
End Namespace
