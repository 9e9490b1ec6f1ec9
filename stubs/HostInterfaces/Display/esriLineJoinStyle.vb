' Stand-in for the host's esriLineJoinStyle enumeration (Display).

Namespace ESRI.ArcGIS.Display
    Public Enum esriLineJoinStyle
        esriLJSMitre = 0
        esriLJSRound = 1
        esriLJSBevel = 2
    End Enum
End Namespace
