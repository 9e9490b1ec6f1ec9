' Stand-in for the host's INewBezierCurveFeedback interface (Display).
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
    <ComImport, Guid("E6814B8E-6A1E-40D9-A59F-148029128DDD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface INewBezierCurveFeedback
        ''' <summary>
        ''' Declared directly here; ArcObjects inherits these from IDisplayFeedback, along with
        ''' Symbol and Refresh.
        ''' </summary>
        Property Display As IScreenDisplay
        Sub Start(point As IPoint)
        Sub MoveTo(point As IPoint)
        Sub AddPoint(point As IPoint)
        Function [Stop]() As IPolyline
    End Interface
End Namespace
