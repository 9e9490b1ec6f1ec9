' Stand-in for the host's ISelectionTracker interface (Display).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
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

Namespace ESRI.ArcGIS.Display
    <ComImport, Guid("8A292167-B90F-4EA4-825A-5B8E252EA7E2"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISelectionTracker
        Property Locked As Boolean
        Property ShowHandles As Boolean
        Property Geometry As IGeometry
        Property Display As IScreenDisplay
    End Interface
End Namespace
