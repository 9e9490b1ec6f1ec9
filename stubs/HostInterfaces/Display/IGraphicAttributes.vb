' Stand-in for the host's IGraphicAttributes interface (Display).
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
    <ComImport, Guid("FB3BB8A9-DE10-41AA-BEA4-EA202B376515"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGraphicAttributes
        ReadOnly Property ClassName As String
        ReadOnly Property GraphicAttributeCount As Integer
        ReadOnly Property ID(attrIndex As Integer) As Integer
        ReadOnly Property IDByName(Name As String) As Integer
        ReadOnly Property Name(attrId As Integer) As String
        ReadOnly Property [Type](attrId As Integer) As IGraphicAttributeType
        Property Value(attrId As Integer) As Object
    End Interface
End Namespace
