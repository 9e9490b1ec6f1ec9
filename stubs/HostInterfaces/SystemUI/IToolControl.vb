' Stand-in for the host's IToolControl interface (SystemUI).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.ArcMapUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.SystemUI
    <ComImport, Guid("81BF6CF2-7A8D-49D6-AB7B-AA9B8444F2E9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IToolControl
        ReadOnly Property hWnd As Integer
        Function OnDrop(barType As esriCmdBarType) As Boolean
        Sub OnFocus(complete As ICompletionNotify)
    End Interface
End Namespace
