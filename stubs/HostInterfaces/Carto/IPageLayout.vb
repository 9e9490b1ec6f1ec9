' Stand-in for the host's IPageLayout interface (Carto).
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
    <ComImport, Guid("7310F07F-0BAF-413F-AFD0-3E91C88708ED"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPageLayout
        ReadOnly Property Page As IPage
        ReadOnly Property ZoomPercent As Double
        Sub ZoomToPercent(percent As Integer)
        Sub ZoomToWhole()
        ''' <summary>
        ''' Typed Object here, whereas the ArcObjects IPageLayout types RulerSettings as
        ''' IRulerSettings.
        ''' </summary>
        Property RulerSettings As Object
    End Interface
End Namespace
