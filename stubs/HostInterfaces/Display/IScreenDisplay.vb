' Stand-in for the host's IScreenDisplay interface (Display).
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
    <ComImport, Guid("0D1D93C1-231B-4DD9-A363-BDEA4F847F60"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IScreenDisplay
        Inherits IDisplay
        Shadows ReadOnly Property DisplayTransformation As IDisplayTransformation
        Shadows ReadOnly Property hDC As Integer
        Shadows Sub StartDrawing(hDC As Integer, cacheID As Short)
        Shadows Sub FinishDrawing()
        Shadows Sub SetSymbol(sym As ISymbol)
        Shadows Sub DrawPoint(Point As IGeometry)
        Shadows Sub DrawMultipoint(Multipoint As IGeometry)
        Shadows Sub DrawPolyline(Polyline As IGeometry)
        Shadows Sub DrawPolygon(Polygon As IGeometry)
        ReadOnly Property hWnd As Integer
        ReadOnly Property WindowDC As Integer
        Sub Invalidate(rect As IEnvelope, [erase] As Boolean, cacheIndex As Short)
        Sub UpdateWindow()
        Sub Validate(cacheIndex As Short)
        ''' <summary>
        ''' This stub has only RotateStart. ArcObjects also provides RotateMoveTo, RotateStop and
        ''' TrackRotate, plus cache and pan members that are absent here.
        ''' </summary>
        Sub RotateStart(angle As Double, centerPt As IPoint)
        ReadOnly Property ScaleContents As Boolean
    End Interface
End Namespace
