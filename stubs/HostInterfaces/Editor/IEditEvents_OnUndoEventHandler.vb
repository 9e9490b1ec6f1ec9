' Stand-in for the host's IEditEvents_OnUndoEventHandler delegate (Editor).
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.Editor
    Public Delegate Sub IEditEvents_OnUndoEventHandler()
End Namespace
