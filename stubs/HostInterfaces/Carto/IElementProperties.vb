' Stand-in for the host's IElementProperties interface (Carto).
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
    <ComImport, Guid("18958A0E-383C-4417-9E06-5A6C5D77197F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IElementProperties
        Property Name As String
        Property [Type] As String
        Property CustomProperty As Object
        Property AutoTransform As Boolean
    End Interface
End Namespace
