' Stand-in for the host's IAnnotationClassExtension interface (Carto).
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
    <ComImport, Guid("4C0643C8-416C-407B-A679-4F780E5C2AF6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IAnnotationClassExtension
        ReadOnly Property LinkedFeatureClass As IFeatureClass
        ReadOnly Property FeatureIDFieldIndex As Integer
        ReadOnly Property AnnotationClassIDFieldIndex As Integer
        ReadOnly Property RequireSymbolID As Boolean
        ReadOnly Property AutoCreate As Boolean
        ReadOnly Property UpdateOnShapeChange As Boolean
        ReadOnly Property StatusFieldIndex As Integer
        ReadOnly Property OverposterProperties As IOverposterProperties
        ReadOnly Property AnnoProperties As IAnnotateLayerPropertiesCollection
    End Interface
End Namespace
