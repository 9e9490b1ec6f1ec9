' Stand-in for the host's IElement interface (Carto).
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
    <ComImport, Guid("450BE4DA-69FB-4A25-87AC-7E2D835E5ADD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IElement
        Property Geometry As IGeometry
        Property Locked As Boolean
        ReadOnly Property SelectionTracker As ISelectionTracker
        Sub Activate(Display As IDisplay)
        Sub Deactivate()
        Sub Draw(Display As IDisplay, TrackCancel As ITrackCancel)
        Function HitTest(x As Double, y As Double, Tolerance As Double) As Boolean
        Sub QueryBounds(Display As IDisplay, Bounds As IEnvelope)
        Sub QueryOutline(Display As IDisplay, Outline As IPolygon)
    End Interface
End Namespace
