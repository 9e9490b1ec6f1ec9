' Stand-in for the host's IMenuDef interface (SystemUI).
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
    <ComImport, Guid("A30CE08E-0DBA-4BB6-9BAC-13DD4DD95ECD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IMenuDef
        ReadOnly Property Caption As String
        Sub GetItemInfo(pos As Integer, itemDef As IItemDef)
        ReadOnly Property ItemCount As Integer
        ReadOnly Property Name As String
    End Interface
End Namespace
