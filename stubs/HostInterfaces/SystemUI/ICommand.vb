' Stand-in for the host's ICommand interface (SystemUI).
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
    <ComImport, Guid("643F69AD-F2F5-446B-8722-14176E930F6A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICommand
        ReadOnly Property Enabled As Boolean
        ReadOnly Property Checked As Boolean
        ReadOnly Property Name As String
        ReadOnly Property Caption As String
        ReadOnly Property Tooltip As String
        ReadOnly Property Message As String
        ReadOnly Property HelpFile As String
        ReadOnly Property HelpContextID As Integer
        ReadOnly Property Bitmap As Integer
        ReadOnly Property Category As String
        Sub OnCreate(Hook As Object)
        Sub OnClick()
    End Interface
End Namespace
