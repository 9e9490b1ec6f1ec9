' Stand-in for the host's IGeoFeatureLayer interface (Carto).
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
    <ComImport, Guid("E156D7E5-22AF-11D3-9F99-00C04F6BC78E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGeoFeatureLayer
        Inherits IFeatureLayer
        Shadows Property FeatureClass As IFeatureClass
        Property Renderer As IFeatureRenderer
        Property AnnotationProperties As IAnnotateLayerPropertiesCollection
        Property DisplayAnnotation As Boolean
        Property DisplayFeatureClass As IFeatureClass
        Property ExclusionSet As IFeatureIDSet
        Function SearchDisplayFeatures(queryFilter As IQueryFilter, recycling As Boolean) As IFeatureCursor
    End Interface
End Namespace
