' Stand-in for the host's IEditEvents_OnRedoEventHandler delegate (Editor).
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.Editor
    Public Delegate Sub IEditEvents_OnRedoEventHandler()
End Namespace
