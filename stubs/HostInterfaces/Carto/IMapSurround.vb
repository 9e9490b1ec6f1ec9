' Stand-in for the host's IMapSurround interface (Carto).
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
    ''' <summary>
    ''' Lacks members of the ArcObjects IMapSurround, such as FitToBounds and DelayEvents.
    ''' </summary>
    <ComImport, Guid("F7649D5D-7E66-435F-99E4-B792A46DDA8C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IMapSurround
        Property Name As String
        Property Map As IMap
        Sub QueryBounds(Display As IDisplay, oldBounds As IEnvelope, newBounds As IEnvelope)
        Sub Refresh()
    End Interface
End Namespace
