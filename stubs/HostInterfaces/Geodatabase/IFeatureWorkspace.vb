' Stand-in for the host's IFeatureWorkspace interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    ''' <summary>
    ''' The host's IFeatureWorkspace also declares OpenRelationshipQuery and OpenFeatureQuery. This
    ''' stub leaves both out, so code written against it cannot call them.
    ''' </summary>
    <ComImport, Guid("D36B183C-401B-4241-AB11-7B14BCAC0C53"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFeatureWorkspace
        Function OpenTable(Name As String) As ITable
        Function OpenFeatureClass(Name As String) As IFeatureClass
        Function OpenFeatureDataset(Name As String) As IFeatureDataset
        Function OpenRelationshipClass(Name As String) As IRelationshipClass
        Function CreateTable(Name As String, Fields As IFields, CLSID As UID, EXTCLSID As UID, ConfigKeyword As String) As ITable
        Function CreateFeatureClass(Name As String, Fields As IFields, CLSID As UID, EXTCLSID As UID, FeatureType As esriFeatureType, ShapeFieldName As String, ConfigKeyword As String) As IFeatureClass
        Function CreateFeatureDataset(Name As String, SpatialReference As ISpatialReference) As IFeatureDataset
        Function CreateRelationshipClass(relClassName As String, OriginClass As IObjectClass, DestinationClass As IObjectClass, forwardLabel As String, backwardLabel As String, Cardinality As esriRelCardinality, Notification As esriRelNotification, IsComposite As Boolean, IsAttributed As Boolean, relAttrFields As IFields, OriginPrimaryKey As String, destPrimaryKey As String, OriginForeignKey As String, destForeignKey As String) As IRelationshipClass
        Function CreateQueryDef() As IQueryDef
    End Interface
End Namespace
