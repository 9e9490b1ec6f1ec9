' Stand-in for the host's esriSimpleMarkerStyle enumeration (Display).

Namespace ESRI.ArcGIS.Display
    Public Enum esriSimpleMarkerStyle
        esriSMSCross = 2
        esriSMSDiamond = 4
        esriSMSSquare = 1
        esriSMSCircle = 0
        esriSMSX = 3
    End Enum
End Namespace
