' Stand-in for the host's IRepresentationMarker interface (Display).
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
    ''' <summary>
    ''' Declares no members, unlike ArcObjects, where a marker exposes its symbol layers.
    ''' </summary>
    <ComImport, Guid("9A85A4AB-E359-4B38-B481-35DE1FA37FA2"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRepresentationMarker
    End Interface
End Namespace
