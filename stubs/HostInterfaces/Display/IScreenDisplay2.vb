' Stand-in for the host's IScreenDisplay2 interface (Display).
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
    <ComImport, Guid("49ACA8B9-0F04-4AE6-923B-4D7C6B2A8EB9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IScreenDisplay2
        Inherits IScreenDisplay
        Shadows ReadOnly Property DisplayTransformation As IDisplayTransformation
        Shadows ReadOnly Property hDC As Integer
        Shadows Sub StartDrawing(hDC As Integer, cacheID As Short)
        Shadows Sub FinishDrawing()
        Shadows Sub SetSymbol(sym As ISymbol)
        Shadows Sub DrawPoint(Point As IGeometry)
        Shadows Sub DrawMultipoint(Multipoint As IGeometry)
        Shadows Sub DrawPolyline(Polyline As IGeometry)
        Shadows Sub DrawPolygon(Polygon As IGeometry)
        Shadows ReadOnly Property WindowDC As Integer
        Shadows Sub Invalidate(rect As IEnvelope, [erase] As Boolean, cacheIndex As Short)
        Shadows Sub UpdateWindow()
        Shadows Sub Validate(cacheIndex As Short)
    End Interface
End Namespace
