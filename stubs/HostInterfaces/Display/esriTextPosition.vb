' Stand-in for the host's esriTextPosition enumeration (Display).

Namespace ESRI.ArcGIS.Display
    Public Enum esriTextPosition
        esriTPNormal = 0
        esriTPSuperscript = 1
        esriTPSubscript = 2
    End Enum
End Namespace
