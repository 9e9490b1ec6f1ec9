' Stand-in for the host's esriCommandTypes enumeration (Framework).

Namespace ESRI.ArcGIS.Framework
    Public Enum esriCommandTypes
        esriCmdTypeCommand = 0
        esriCmdTypeMenu = 1
        esriCmdTypeToolbar = 2
        esriCmdTypeTool = 3
        esriCmdTypeToolControl = 4
        esriCmdTypeUIControl = 5
        esriCmdTypeMultiItem = 6
    End Enum
End Namespace
