' Stand-in for the host's IDisplay interface (Display).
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
    <ComImport, Guid("78B86B07-4C47-413D-980F-9DB4F01AB667"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IDisplay
        ReadOnly Property DisplayTransformation As IDisplayTransformation
        ReadOnly Property hDC As Integer
        Property Filter As Object
        Sub StartDrawing(hDC As Integer, cacheID As Short)
        Sub FinishDrawing()
        Sub SetSymbol(sym As ISymbol)
        Sub DrawPoint(Point As IGeometry)
        Sub DrawMultipoint(Multipoint As IGeometry)
        Sub DrawPolyline(Polyline As IGeometry)
        Sub DrawPolygon(Polygon As IGeometry)
        Sub DrawRectangle(rectangle As IEnvelope)
        Sub DrawText(Shape As IGeometry, [Text] As String)
    End Interface
End Namespace
