' Stand-in for the host's IDocumentEvents_Event interface (ArcMapUI).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.ArcMapUI
    ''' <summary>
    ''' Only three events; ArcObjects IDocumentEvents also raises BeforeCloseDocument, MapsChanged
    ''' and ActiveViewChanged.
    ''' </summary>
    <ComImport, Guid("676CA2D1-99A7-436D-9112-226FED5B455C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IDocumentEvents_Event
        Event NewDocument As IDocumentEvents_NewDocumentEventHandler
        Event CloseDocument As IDocumentEvents_CloseDocumentEventHandler
        Event OpenDocument As IDocumentEvents_OpenDocumentEventHandler
    End Interface
End Namespace
