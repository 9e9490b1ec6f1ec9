' Stand-in for the host's esriTextHorizontalAlignment enumeration (Display).

Namespace ESRI.ArcGIS.Display
    Public Enum esriTextHorizontalAlignment
        esriTHALeft = 0
        esriTHACenter = 1
        esriTHARight = 2
        esriTHAFull = 3
    End Enum
End Namespace
