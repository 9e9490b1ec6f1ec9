' Stand-in for the host's IPage interface (Carto).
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
    <ComImport, Guid("1DDDF7B5-348C-4DA7-949A-3C1D0BCB8705"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPage
        Property Units As esriUnits
        ''' <summary>
        ''' Typed Integer here, whereas the ArcObjects IPage uses the esriPageFormID enumeration.
        ''' </summary>
        Property FormID As Integer
        Property Orientation As Short
        Sub QuerySize(<Out> ByRef Width As Double, <Out> ByRef Height As Double)
        Sub PutCustomSize(Width As Double, Height As Double)
    End Interface
End Namespace
