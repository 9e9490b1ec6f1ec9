' Stand-in for the host's ITextSymbol interface (Display).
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
    <ComImport, Guid("96187BC1-B801-4732-A101-EA82CF85919A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITextSymbol
        Property Font As IFontDisp
        Property Size As Double
        Property Color As IColor
        Property Angle As Double
        Property HorizontalAlignment As esriTextHorizontalAlignment
        Property VerticalAlignment As esriTextVerticalAlignment
        Property RightToLeft As Boolean
        Property [Text] As String
        Sub GetTextSize(hDC As Integer, transformation As ITransformation, [Text] As String, <Out> ByRef xSize As Double, <Out> ByRef ySize As Double)
    End Interface
End Namespace
