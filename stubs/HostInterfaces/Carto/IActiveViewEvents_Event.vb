' Stand-in for the host's IActiveViewEvents_Event interface (Carto).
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
    ''' Only four events; ArcObjects also raises AfterDraw, ContentsChanged, ItemReordered and
    ''' ViewRefreshed.
    ''' </summary>
    <ComImport, Guid("A238B997-DE68-44E9-84B9-A5CB9AA0C0D5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IActiveViewEvents_Event
        Event FocusMapChanged As IActiveViewEvents_FocusMapChangedEventHandler
        Event SelectionChanged As IActiveViewEvents_SelectionChangedEventHandler
        Event ItemAdded As IActiveViewEvents_ItemAddedEventHandler
        Event ItemDeleted As IActiveViewEvents_ItemDeletedEventHandler
    End Interface
End Namespace
