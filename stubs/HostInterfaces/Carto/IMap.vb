' Stand-in for the host's IMap interface (Carto).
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
    ''' Declares only part of the ArcObjects IMap; members such as ActiveGraphicsLayer,
    ''' AreaOfInterest and MapSurroundCount are not declared here.
    ''' </summary>
    <ComImport, Guid("466FE127-95F2-48B8-80A7-0EF94FF583CA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IMap
        Property Name As String
        ReadOnly Property LayerCount As Integer
        ReadOnly Property Layer(Index As Integer) As ILayer
        ReadOnly Property Layers(uid As UID, recursive As Boolean) As IEnumLayer
        Sub AddLayer(Layer As ILayer)
        Sub AddLayers(Layers As IEnumLayer, autoArrange As Boolean)
        Sub DeleteLayer(Layer As ILayer)
        Sub ClearLayers()
        Sub MoveLayer(Layer As ILayer, toIndex As Integer)
        Property FeatureSelection As ISelection
        ReadOnly Property SelectionCount As Integer
        Sub ClearSelection()
        Sub SelectFeature(Layer As ILayer, Feature As IFeature)
        Sub SelectByShape(Shape As IGeometry, env As ISelectionEnvironment, justOne As Boolean)
        Property SpatialReference As ISpatialReference
        Property MapScale As Double
        Property ReferenceScale As Double
        Property MapUnits As esriUnits
        Property DistanceUnits As esriUnits
        ReadOnly Property AnnotationEngine As IAnnotationEngine
        Sub DelayEvents(delay As Boolean)
        Sub DelayDrawing(delay As Boolean)
        Property Description As String
    End Interface
End Namespace
