' Stand-in for the host's IGraphicAttributes2 interface (Display).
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
    <ComImport, Guid("15AE3173-72B7-4EF6-8879-F7CEB36329C4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGraphicAttributes2
        ReadOnly Property ClassName As String
        ReadOnly Property GraphicAttributeCount As Integer
        ReadOnly Property ID(attrIndex As Integer) As Integer
        ReadOnly Property IDByName(Name As String) As Integer
        ReadOnly Property Name(attrId As Integer) As String
        ReadOnly Property [Type](attrId As Integer) As IGraphicAttributeType
        Property Value(attrId As Integer) As Object
        ReadOnly Property Caption(attrId As Integer) As String
        ReadOnly Property ClassCaption(geomType As esriGeometryType) As String
    End Interface
End Namespace
