' Stand-in for the host's IItemDef interface (SystemUI).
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
    <ComImport, Guid("E1EA49C7-1FE2-4B19-A878-9BD043B65D06"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IItemDef
        Property Group As Boolean
        Property ID As String
        Property SubType As Integer
    End Interface
End Namespace
