' Stand-in for the host's IBasicOverposterLayerProperties3 interface (Carto).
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
    <ComImport, Guid("FD4C4D07-9FE6-4F58-8C12-6DE6D657D90F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IBasicOverposterLayerProperties3
        Inherits IBasicOverposterLayerProperties
        Property FeatureWeight As esriBasicOverposterWeight
        Property FeatureType As esriBasicOverposterFeatureType
        Property LabelWeight As esriBasicOverposterWeight
        Property GenerateUnplacedLabels As Boolean
        Property NumLabelsOption As esriBasicNumLabelsOption
        Property PointPlacementMethod As esriOverposterPointPlacementMethod
        Property PointPlacementOnTop As Boolean
        Property PointPlacementPriorities As IPointPlacementPriorities
    End Interface
End Namespace
