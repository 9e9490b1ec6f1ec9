' Stand-in for the vendor product catalog's PCat instance (a chart).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("45A50C91-6EF7-4C50-B2A3-F2DD24E24CED"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatInstance
        ReadOnly Property PCatID As IPCatID
        ReadOnly Property Name As String
        ReadOnly Property RelatedAOIs As IPCatAOICollection
        ReadOnly Property SpatialReference As IPCatSpatialReference
        ReadOnly Property ParentProduct As IPCatProduct
        ReadOnly Property Description As String
        ReadOnly Property [Alias] As String
        ReadOnly Property Database As ICKBDatabase
    End Interface
End Namespace
