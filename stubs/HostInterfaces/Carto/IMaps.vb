' Stand-in for the host's IMaps interface (Carto).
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
    <ComImport, Guid("D0CD549A-6140-4DAA-96C7-861E9B42C423"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IMaps
        ReadOnly Property Count As Integer
        ReadOnly Property Item(Index As Integer) As IMap
        ' The same map as Item, as the default member: C# callers write both maps.get_Item(i) and maps[i].
        Default ReadOnly Property DefaultItem(Index As Integer) As IMap
        Sub Add(Map As IMap)
        Function Create() As IMap
        Sub Remove(Map As IMap)
        Sub RemoveAt(Index As Integer)
        Sub Reset()
    End Interface
End Namespace
