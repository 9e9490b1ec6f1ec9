' Stand-in for the host's esriOutlineType enum (display): which outline of a symbol is asked for.

Namespace ESRI.ArcGIS.Display
    Public Enum esriOutlineType
        esriLegendMarkerOutline = 0
    End Enum
End Namespace
