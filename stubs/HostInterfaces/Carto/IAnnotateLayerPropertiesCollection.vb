' Stand-in for the host's IAnnotateLayerPropertiesCollection interface (Carto).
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
    <ComImport, Guid("380ACE05-8374-4F9E-BC95-526E990ED6FE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IAnnotateLayerPropertiesCollection
        Sub Clear()
        Sub Add(p1 As IAnnotateLayerProperties)
        ReadOnly Property Count As Integer
        Sub QueryItem(p1 As Integer, <Out> ByRef p2 As IAnnotateLayerProperties, <Out> ByRef p3 As IElementCollection, <Out> ByRef p4 As IElementCollection)
    End Interface
End Namespace
