' Stand-in for the host's esriMaskStyle enumeration (Display).

Namespace ESRI.ArcGIS.Display
    Public Enum esriMaskStyle
        esriMSNone = 0
        esriMSHalo = 1
    End Enum
End Namespace
