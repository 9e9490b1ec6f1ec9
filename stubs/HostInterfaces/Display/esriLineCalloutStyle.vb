' Stand-in for the host's esriLineCalloutStyle enumeration (Display): how a line callout's leader meets its text.
Namespace ESRI.ArcGIS.Display
    Public Enum esriLineCalloutStyle
        esriLCSMidpoint = 1
    End Enum
End Namespace
