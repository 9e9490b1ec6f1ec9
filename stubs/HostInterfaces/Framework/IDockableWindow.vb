' Stand-in for the host's IDockableWindow interface (Framework).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.ArcMapUI
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.Framework
    <ComImport, Guid("3E302758-EA48-4814-9CEC-EEEF84DADE31"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IDockableWindow
        ReadOnly Property Caption As String
        ReadOnly Property Name As String
        ReadOnly Property ID As UID
        ReadOnly Property UserData As Object
        Function IsVisible() As Boolean
        Sub Show(Show As Boolean)
        ''' <summary>
        ''' Takes a plain Integer here, while ArcObjects types this parameter as the esriDockFlags
        ''' enumeration.
        ''' </summary>
        Sub Dock(dockFlags As Integer)
    End Interface
End Namespace
