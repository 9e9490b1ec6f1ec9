' Stand-in for the host's esriSimpleLineStyle enumeration (Display).

Namespace ESRI.ArcGIS.Display
    Public Enum esriSimpleLineStyle
        esriSLSSolid = 0
        esriSLSNull = 5
        esriSLSDash = 1
        esriSLSDot = 2
        esriSLSDashDot = 3
        esriSLSDashDotDot = 4
        esriSLSInsideFrame = 6
    End Enum
End Namespace
