' Stand-in for the host's IElementEditCallout interface (Carto).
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
    <ComImport, Guid("340D3DCE-DD14-46D0-9B82-6C20542E1740"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IElementEditCallout
        Property EditingCallout As Boolean
        Function GetMoveTextSelectionTracker() As ISelectionTracker
    End Interface
End Namespace
