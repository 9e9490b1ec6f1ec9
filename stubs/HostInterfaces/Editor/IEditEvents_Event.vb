' Stand-in for the host's IEditEvents_Event interface (Editor).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.ArcMapUI
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.Editor
    ''' <summary>
    ''' Declares only six events, while ArcObjects also raises others, such as OnCreateFeature and
    ''' OnChangeFeature.
    ''' </summary>
    <ComImport, Guid("F92D7DB3-53D2-424B-95B8-36FC4FB0A0A3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEditEvents_Event
        Event OnStopEditing As IEditEvents_OnStopEditingEventHandler
        Event OnStartEditing As IEditEvents_OnStartEditingEventHandler
        Event OnSelectionChanged As IEditEvents_OnSelectionChangedEventHandler
        Event OnDeleteFeature As IEditEvents_OnDeleteFeatureEventHandler
        Event OnUndo As IEditEvents_OnUndoEventHandler
        Event OnRedo As IEditEvents_OnRedoEventHandler
    End Interface
End Namespace
