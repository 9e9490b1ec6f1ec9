' Stand-in for the host's esriScreenCache enumeration (Display).

Namespace ESRI.ArcGIS.Display
    Public Enum esriScreenCache
        esriAllScreenCaches = -2
        esriNoScreenCache = -1
    End Enum
End Namespace
