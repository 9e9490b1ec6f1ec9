' Stand-in for the host's IRelationshipRule interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("137B1C3A-332C-4B70-B246-8E04210D20B1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRelationshipRule
        Inherits IRule
        Property OriginClassID As Integer
        Property OriginSubtypeCode As Integer
        Property OriginMinimumCardinality As Integer
        Property OriginMaximumCardinality As Integer
        Property DestinationClassID As Integer
        Property DestinationSubtypeCode As Integer
        Property DestinationMinimumCardinality As Integer
        Property DestinationMaximumCardinality As Integer
    End Interface
End Namespace
