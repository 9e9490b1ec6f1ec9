' Stand-in for the host's ITool interface (SystemUI).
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
    <ComImport, Guid("D3AE666A-CF46-4704-9CC8-6E8CD2C1617B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITool
        ReadOnly Property Cursor As Integer
        Sub OnMouseDown(Button As Integer, Shift As Integer, X As Integer, Y As Integer)
        Sub OnMouseMove(Button As Integer, Shift As Integer, X As Integer, Y As Integer)
        Sub OnMouseUp(Button As Integer, Shift As Integer, X As Integer, Y As Integer)
        Sub OnDblClick()
        Sub OnKeyDown(keyCode As Integer, Shift As Integer)
        Sub OnKeyUp(keyCode As Integer, Shift As Integer)
        Function OnContextMenu(X As Integer, Y As Integer) As Boolean
        Sub Refresh(hDC As Integer)
        Function Deactivate() As Boolean
    End Interface
End Namespace
