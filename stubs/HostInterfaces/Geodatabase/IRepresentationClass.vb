' Stand-in for the host's IRepresentationClass interface (geodatabase: a representation class of a feature class).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("F1310A13-6D96-4B43-9D72-FD88AE3E2262"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRepresentationClass
        ReadOnly Property Name As String
        ReadOnly Property FeatureClass As IFeatureClass
        ReadOnly Property RuleIDFieldIndex As Integer
        Property RepresentationRules As IRepresentationRules
        Function GetRepresentation(Feature As IFeature, mapContext As ESRI.ArcGIS.Geometry.IMapContext) As IRepresentation
    End Interface
End Namespace
