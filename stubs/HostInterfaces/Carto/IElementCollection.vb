' Stand-in for the host's IElementCollection interface (Carto).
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
    <ComImport, Guid("A2203270-9275-4B1E-9A7F-6C1C910DB03E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IElementCollection
        ReadOnly Property Count As Integer
        Sub Add(Element As IElement, Optional linkedFeatureID As Integer = -1)
        Sub QueryItem(Index As Integer, <Out> ByRef Element As IElement, <Out> ByRef linkedFeatureID As Integer)
        Sub Clear()
    End Interface
End Namespace
