' Stand-in for the host's IElementProperties3 interface (Carto).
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
    <ComImport, Guid("B1572B06-F593-4BAD-BB7E-E2F4394EF10B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IElementProperties3
        Inherits IElementProperties2
        Shadows Property Name As String
        Shadows Property [Type] As String
        Shadows Property CustomProperty As Object
        Shadows Property AutoTransform As Boolean
        Shadows Property ReferenceScale As Double
        Shadows Function CanRotate() As Boolean
        Property AnchorPoint As esriAnchorPointEnum
    End Interface
End Namespace
