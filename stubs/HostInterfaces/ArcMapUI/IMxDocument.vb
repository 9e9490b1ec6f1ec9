' Stand-in for the host's IMxDocument interface (ArcMapUI).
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
    ''' Declares only part of ArcObjects IMxDocument; members such as AddLayers and ContextItem are
    ''' absent here.
    ''' </summary>
    <ComImport, Guid("2D7191E0-6D73-47F9-AC99-CF30422383AF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IMxDocument
        ReadOnly Property FocusMap As IMap
        Property ActiveView As IActiveView
        ReadOnly Property ActivatedView As IActiveView
        Property PageLayout As IPageLayout
        ReadOnly Property Maps As IMaps
        ReadOnly Property SearchTolerancePixels As Integer
        ReadOnly Property SearchTolerance As Double
        ReadOnly Property CurrentContentsView As IContentsView
        ReadOnly Property ContentsView(Index As Integer) As IContentsView
        ReadOnly Property ContentsViewCount As Integer
        ReadOnly Property SelectedItem As Object
        ReadOnly Property SelectedLayer As ILayer
        Sub UpdateContents()
        Sub AddLayer(layer As ILayer)
        ReadOnly Property StyleGallery As IStyleGallery
    End Interface
End Namespace
