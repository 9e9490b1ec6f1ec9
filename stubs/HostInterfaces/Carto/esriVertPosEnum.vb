' Stand-in for the host's esriVertPosEnum enumeration (Carto).

Namespace ESRI.ArcGIS.Carto
    Public Enum esriVertPosEnum
        esriAbove = 0
        esriTop = 1
        esriOn = 2
        esriBottom = 3
        esriBelow = 4
    End Enum
End Namespace
