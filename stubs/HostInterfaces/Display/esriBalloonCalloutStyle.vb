' Stand-in for the host's esriBalloonCalloutStyle enum (display).
Namespace ESRI.ArcGIS.Display
    Public Enum esriBalloonCalloutStyle
        esriBCSRectangle = 0
        esriBCSRoundedRectangle = 1
        esriBCSOval = 2
    End Enum
End Namespace
