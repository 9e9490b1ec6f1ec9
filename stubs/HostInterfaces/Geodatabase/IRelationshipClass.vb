' Stand-in for the host's IRelationshipClass interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    ''' <summary>
    ''' The host's IRelationshipClass also has members such as GetObjectsMatchingObjectSet and
    ''' DeleteRelationshipsForObject, which this stub does not declare.
    ''' </summary>
    <ComImport, Guid("02AB6EC3-9C44-4773-A67A-D85E1AE184A5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRelationshipClass
        ReadOnly Property RelationshipClassID As Integer
        ReadOnly Property OriginClass As IObjectClass
        ReadOnly Property DestinationClass As IObjectClass
        ReadOnly Property ForwardPathLabel As String
        ReadOnly Property BackwardPathLabel As String
        ReadOnly Property Cardinality As esriRelCardinality
        ReadOnly Property Notification As esriRelNotification
        ReadOnly Property IsComposite As Boolean
        ReadOnly Property IsAttributed As Boolean
        ReadOnly Property OriginPrimaryKey As String
        ReadOnly Property DestinationPrimaryKey As String
        ReadOnly Property OriginForeignKey As String
        ReadOnly Property DestinationForeignKey As String
        ReadOnly Property FeatureDataset As IFeatureDataset
        ReadOnly Property RelationshipRules As IEnumRule
        Sub AddRelationshipRule(Rule As IRule)
        Sub DeleteRelationshipRule(Rule As IRule)
        Function CreateRelationship(OriginObject As IObject, DestinationObject As IObject) As IRelationship
        Function GetRelationship(OriginObject As IObject, DestinationObject As IObject) As IRelationship
        Sub DeleteRelationship(OriginObject As IObject, DestinationObject As IObject)
        Function GetObjectsRelatedToObject(anObject As IObject) As ISet
        Function GetObjectsRelatedToObjectSet(anObjectSet As ISet) As ISet
    End Interface
End Namespace
