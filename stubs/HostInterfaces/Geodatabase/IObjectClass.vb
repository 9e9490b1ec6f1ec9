' Stand-in for the host's IObjectClass interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("C3C89FB4-7882-4703-8DF1-AF99406A94E8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IObjectClass
        Inherits IClass
        ReadOnly Property ObjectClassID As Integer
        ReadOnly Property AliasName As String
        ReadOnly Property RelationshipClasses(role As esriRelRole) As IEnumRelationshipClass
    End Interface
End Namespace
