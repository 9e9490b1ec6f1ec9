' Stand-in for the host's IRepresentation interface (geodatabase): the representation of one feature.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("BBB1C590-D88D-46B1-B241-34E6FA75FC2C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRepresentation
        Property RuleID As Integer
        Sub UpdateFeature()
    End Interface
End Namespace
