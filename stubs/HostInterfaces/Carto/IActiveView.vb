' Stand-in for the host's IActiveView interface (Carto).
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
    ''' Declares only part of ArcObjects IActiveView; members such as Selection and ShowSelection
    ''' are absent here.
    ''' </summary>
    <ComImport, Guid("51ABACA5-64C9-40D8-9EA5-E2FF1810FA28"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IActiveView
        ReadOnly Property ScreenDisplay As IScreenDisplay
        Property Extent As IEnvelope
        ReadOnly Property FullExtent As IEnvelope
        Property FocusMap As IMap
        ReadOnly Property GraphicsContainer As IGraphicsContainer
        Property IsMapActivated As Boolean
        Sub Refresh()
        Sub PartialRefresh(phase As esriViewDrawPhase, Data As Object, envelope As IEnvelope)
        Sub Output(hDC As Integer, Dpi As Integer, ByRef pixelBounds As tagRECT, visibleBounds As IEnvelope, TrackCancel As ITrackCancel)
        ReadOnly Property ExportFrame As tagRECT
        Sub Activate(hWnd As Integer)
        Sub Deactivate()
    End Interface
End Namespace
