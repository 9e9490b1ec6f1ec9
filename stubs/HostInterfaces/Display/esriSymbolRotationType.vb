' Stand-in for the host's esriSymbolRotationType enumeration (Display).

Namespace ESRI.ArcGIS.Display
    Public Enum esriSymbolRotationType
        esriRotateSymbolGeographic = 0
        esriRotateSymbolArithmetic = 1
    End Enum
End Namespace
