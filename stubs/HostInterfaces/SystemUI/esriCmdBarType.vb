' Stand-in for the host's esriCmdBarType enumeration (SystemUI).

Namespace ESRI.ArcGIS.SystemUI
    Public Enum esriCmdBarType
        esriCmdBarTypeToolbar = 0
        esriCmdBarTypeMenu = 1
        esriCmdBarTypeShortcutMenu = 2
    End Enum
End Namespace
