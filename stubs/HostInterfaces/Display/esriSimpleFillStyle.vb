' Stand-in for the host's esriSimpleFillStyle enumeration (Display).

Namespace ESRI.ArcGIS.Display
    Public Enum esriSimpleFillStyle
        esriSFSHollow = 1
        esriSFSNull = 1
        esriSFSSolid = 0
        esriSFSHorizontal = 2
        esriSFSVertical = 3
        esriSFSForwardDiagonal = 4
        esriSFSBackwardDiagonal = 5
        esriSFSCross = 6
        esriSFSDiagonalCross = 7
    End Enum
End Namespace
