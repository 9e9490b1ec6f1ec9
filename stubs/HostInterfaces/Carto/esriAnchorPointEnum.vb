' Stand-in for the host's esriAnchorPointEnum enumeration (Carto).

Namespace ESRI.ArcGIS.Carto
    Public Enum esriAnchorPointEnum
        esriBottomLeftCorner = 6
        esriBottomMidPoint = 7
        esriBottomRightCorner = 8
        esriCenterPoint = 4
        esriLeftMidPoint = 3
        esriRightMidPoint = 5
        esriTopLeftCorner = 0
        esriTopMidPoint = 1
        esriTopRightCorner = 2
    End Enum
End Namespace
