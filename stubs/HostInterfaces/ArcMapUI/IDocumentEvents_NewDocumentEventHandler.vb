' Stand-in for the host's IDocumentEvents_NewDocumentEventHandler delegate (ArcMapUI).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.ArcMapUI
    Public Delegate Sub IDocumentEvents_NewDocumentEventHandler()
End Namespace
