' Stand-in for the host's esriRasterOpCode enumeration (Display).

Namespace ESRI.ArcGIS.Display
    Public Enum esriRasterOpCode
        esriROPBlack = 1
        esriROPNotMergePen = 2
        esriROPCopyPen = 13
        esriROPXOrPen = 7
        esriROPNot = 6
        esriROPWhite = 16
        esriROPNotXOrPen = 10
    End Enum
End Namespace
