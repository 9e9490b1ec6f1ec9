' Stand-in for the host's esriDoubleClickResult enumeration (catalog).

Namespace ESRI.ArcGIS.Catalog
    Public Enum esriDoubleClickResult
        esriDCRDefault = 0
        esriDCRChooseAndDismiss = 1
        esriDCRShowChildren = 2
    End Enum
End Namespace
