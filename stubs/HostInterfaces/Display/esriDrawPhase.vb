' Stand-in for the host's esriDrawPhase enumeration (Display).

Namespace ESRI.ArcGIS.Display
    Public Enum esriDrawPhase
        esriDPGeography = 1
        esriDPSelection = 4
        esriDPNone = 0
        esriDPAnnotation = 2
    End Enum
End Namespace
