' Stand-in for the host's IAnnotationExpressionParser interface (Carto).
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
    <ComImport, Guid("67439409-3877-4669-B84C-5A6400AEAAD9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IAnnotationExpressionParser
        ReadOnly Property AttributeCount As Integer
        ReadOnly Property Attribute(Index As Integer) As String
        Function FindLabel(obj As IFeature) As String
        Sub LastError(ByRef line As Integer, ByRef start As Integer, ByRef [error] As String)
    End Interface
End Namespace
