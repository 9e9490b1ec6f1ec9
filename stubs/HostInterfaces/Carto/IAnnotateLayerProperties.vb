' Stand-in for the host's IAnnotateLayerProperties interface (Carto).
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
    ''' Declares only part of ArcObjects IAnnotateLayerProperties; Priority and FeatureLayer, among
    ''' others, are absent here.
    ''' </summary>
    <ComImport, Guid("DA726369-BB59-4D8B-9409-202496F66F54"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IAnnotateLayerProperties
        Property [Class] As String
        Property AddUnplacedToGraphicsContainer As Boolean
        Property CreateUnplacedElements As Boolean
        Property DisplayAnnotation As Boolean
        Property FeatureLinked As Boolean
        Property LabelWhichFeatures As esriLabelWhichFeatures
        Property UseOutput As Boolean
        Property GraphicsContainer As IGraphicsContainer
        Property WhereClause As String
    End Interface
End Namespace
