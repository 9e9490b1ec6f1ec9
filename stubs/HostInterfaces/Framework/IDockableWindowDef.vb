' Stand-in for the host's IDockableWindowDef interface (Framework).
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
    <ComImport, Guid("787411FE-4075-4E88-925B-C5DFD02384D5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IDockableWindowDef
        ReadOnly Property ChildHWND As Integer
        Sub OnCreate(hook As Object)
        Sub OnDestroy()
        ReadOnly Property Caption As String
        ReadOnly Property Name As String
        ReadOnly Property UserData As Object
    End Interface
End Namespace
