' Stand-in for the host's IModelessFrame interface (Framework).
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
    <ComImport, Guid("D80CE042-5869-45BC-8085-2F406CD22EAC"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IModelessFrame
        Sub Create(hWndOrForm As Object)
        Property Caption As String
        Property Visible As Boolean
    End Interface
End Namespace
