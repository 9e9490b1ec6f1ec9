' Stand-in for the host's IActiveViewEvents_ItemDeletedEventHandler delegate (Carto).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.ArcMapUI
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.Carto
    Public Delegate Sub IActiveViewEvents_ItemDeletedEventHandler(Item As Object)
End Namespace
