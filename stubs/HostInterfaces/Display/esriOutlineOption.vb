' Stand-in for the host's esriOutlineOption enum (display): how a symbol outline is built.

Namespace ESRI.ArcGIS.Display
    Public Enum esriOutlineOption
        esriOutlineOptionNone = 0
    End Enum
End Namespace
