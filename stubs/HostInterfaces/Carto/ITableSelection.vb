' Stand-in for the host's ITableSelection interface (Carto).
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
    ''' Unlike ArcObjects, this stub lacks Clear for emptying the selection.
    ''' </summary>
    <ComImport, Guid("B53103D6-E765-4F52-80EF-971E5A2C34B8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITableSelection
        Sub SelectRows(Filter As IQueryFilter, Method As esriSelectionResultEnum, justOne As Boolean)
        Sub SelectionChanged()
        Property SelectionSet As ISelectionSet
    End Interface
End Namespace
