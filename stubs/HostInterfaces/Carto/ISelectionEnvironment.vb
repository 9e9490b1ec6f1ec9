' Stand-in for the host's ISelectionEnvironment interface (Carto).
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
    <ComImport, Guid("37D1BE18-E6DB-49E2-A7FB-3905338F0F6B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISelectionEnvironment
        Property CombinationMethod As esriSelectionResultEnum
        Property SearchTolerance As Integer
        Property AreaSelectionMethod As esriSpatialRelEnum
        Property LinearSelectionMethod As esriSpatialRelEnum
        Property PointSelectionMethod As esriSpatialRelEnum
    End Interface
End Namespace
