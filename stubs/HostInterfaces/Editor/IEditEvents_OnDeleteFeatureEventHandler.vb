' Stand-in for the host's IEditEvents_OnDeleteFeatureEventHandler delegate (Editor).
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.Editor
    Public Delegate Sub IEditEvents_OnDeleteFeatureEventHandler(obj As IObject)
End Namespace
