' Stand-in for the host's IRelationship interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("FEEE7F48-BD5A-4BD9-9A8F-56C6508B6E00"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRelationship
        ReadOnly Property RelationshipClass As IRelationshipClass
        ReadOnly Property OriginObject As IObject
        ReadOnly Property DestinationObject As IObject
    End Interface
End Namespace
