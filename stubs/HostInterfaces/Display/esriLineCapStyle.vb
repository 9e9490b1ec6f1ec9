' Stand-in for the host's esriLineCapStyle enumeration (Display).

Namespace ESRI.ArcGIS.Display
    Public Enum esriLineCapStyle
        esriLCSButt = 0
        esriLCSRound = 1
        esriLCSSquare = 2
    End Enum
End Namespace
