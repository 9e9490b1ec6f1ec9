' Stand-in for the host's IRelationshipClassContainer interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("939A5984-664F-43C7-A8EF-6116890AB324"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRelationshipClassContainer
        Function CreateRelationshipClass(relClassName As String, OriginClass As IObjectClass, DestinationClass As IObjectClass, forwardLabel As String, backwardLabel As String, Cardinality As esriRelCardinality, Notification As esriRelNotification, IsComposite As Boolean, IsAttributed As Boolean, relAttrFields As IFields, OriginPrimaryKey As String, destPrimaryKey As String, OriginForeignKey As String, destForeignKey As String) As IRelationshipClass
    End Interface
End Namespace
