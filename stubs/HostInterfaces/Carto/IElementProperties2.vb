' Stand-in for the host's IElementProperties2 interface (Carto).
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
    <ComImport, Guid("1142F5E1-01D1-4F85-83A1-61FDE0138E2D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IElementProperties2
        Inherits IElementProperties
        Shadows Property Name As String
        Shadows Property [Type] As String
        Shadows Property CustomProperty As Object
        Shadows Property AutoTransform As Boolean
        Property ReferenceScale As Double
        Function CanRotate() As Boolean
    End Interface
End Namespace
