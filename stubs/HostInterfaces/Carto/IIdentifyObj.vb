' Stand-in for the host's IIdentifyObj interface (Carto).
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
    ''' Lacks PopUpMenu, which the ArcObjects IIdentifyObj also declares.
    ''' </summary>
    <ComImport, Guid("B7A2B9EF-9469-40BC-8848-91E6024C34C1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IIdentifyObj
        Sub Flash(pDisplay As IScreenDisplay)
        ReadOnly Property Layer As ILayer
        ReadOnly Property Name As String
    End Interface
End Namespace
