' Stand-in for the host's ILabelEngineLayerProperties2 interface (Carto).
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
    <ComImport, Guid("A23C5769-B86B-489C-B9F4-C3904531E575"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ILabelEngineLayerProperties2
        Property Expression As String
        Property ExpressionParser As IAnnotationExpressionEngine
        Property IsExpressionSimple As Boolean
        Property Symbol As ITextSymbol
        Property AnnotationClassID As Integer
        Property BasicOverposterLayerProperties As IBasicOverposterLayerProperties
    End Interface
End Namespace
