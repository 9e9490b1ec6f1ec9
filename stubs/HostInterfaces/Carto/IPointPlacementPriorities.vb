' Stand-in for the host's IPointPlacementPriorities interface (Carto).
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
    <ComImport, Guid("FE118B17-7842-4D24-85D0-BD0C2EB8B932"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPointPlacementPriorities
        Property AboveLeft As Integer
        Property BelowCenter As Integer
        Property BelowLeft As Integer
        Property BelowRight As Integer
        Property CenterLeft As Integer
        Property CenterRight As Integer
        Property AboveRight As Integer
        Property AboveCenter As Integer
    End Interface
End Namespace
