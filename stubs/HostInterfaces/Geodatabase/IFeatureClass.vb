' Stand-in for the host's IFeatureClass interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("6F99165D-92A6-4E84-B70C-79047CD67AEF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFeatureClass
        Inherits IObjectClass
        ReadOnly Property ShapeType As esriGeometryType
        ReadOnly Property FeatureType As esriFeatureType
        ReadOnly Property ShapeFieldName As String
        ReadOnly Property AreaField As IField
        ReadOnly Property LengthField As IField
        ReadOnly Property FeatureDataset As IFeatureDataset
        ReadOnly Property FeatureClassID As Integer
        Function CreateFeature() As IFeature
        Function GetFeature(ID As Integer) As IFeature
        Function GetFeatures(fids As Object, Recycling As Boolean) As IFeatureCursor
        Function CreateFeatureBuffer() As IFeatureBuffer
        Function FeatureCount(QueryFilter As IQueryFilter) As Integer
        Function Search(filter As IQueryFilter, Recycling As Boolean) As IFeatureCursor
        Function Update(filter As IQueryFilter, Recycling As Boolean) As IFeatureCursor
        Function Insert(useBuffering As Boolean) As IFeatureCursor
        Function [Select](QueryFilter As IQueryFilter, selType As esriSelectionType, selOption As esriSelectionOption, selectionContainer As IWorkspace) As ISelectionSet
    End Interface
End Namespace
