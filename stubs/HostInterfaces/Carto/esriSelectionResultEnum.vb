' Stand-in for the host's esriSelectionResultEnum enumeration (Carto).

Namespace ESRI.ArcGIS.Carto
    Public Enum esriSelectionResultEnum
        esriSelectionResultAdd = 1
        esriSelectionResultXOR = 4
        esriSelectionResultNew = 0
        esriSelectionResultSubtract = 2
        esriSelectionResultAnd = 3
    End Enum
End Namespace
