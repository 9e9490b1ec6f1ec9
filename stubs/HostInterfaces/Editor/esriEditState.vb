' Stand-in for the host's esriEditState enumeration (Editor).

Namespace ESRI.ArcGIS.Editor
    Public Enum esriEditState
        esriStateEditing = 1
        esriStateNotEditing = 0
        esriStateEditingUnfocused = 2
    End Enum
End Namespace
