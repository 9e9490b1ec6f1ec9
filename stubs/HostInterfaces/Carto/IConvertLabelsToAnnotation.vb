' Stand-in for the host's IConvertLabelsToAnnotation interface (Carto).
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
    <ComImport, Guid("9742D963-D79B-47D0-B1CF-BF13ECC84A18"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IConvertLabelsToAnnotation
        Sub Initialize(Map As IMap, storageType As esriAnnotationStorageType, WhichFeatures As esriLabelWhichFeatures, generateUnplaced As Boolean, trackCancel As ITrackCancel, errors As Object)
        Sub AddFeatureLayer(Layer As IFeatureLayer, annotationFeatureClassName As String, outputWorkspace As IFeatureWorkspace, outputFeatureDataset As IFeatureDataset, featureLinked As Boolean, appendToExisting As Boolean, requireSymbolIDs As Boolean, autoCreate As Boolean, updateOnShapeChange As Boolean, errorText As String)
        Sub ConvertLabels()
    End Interface
End Namespace
