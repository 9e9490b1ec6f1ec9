' Stand-in for the vendor product catalog's product (the parent of instances).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("6A32BC9B-BAC3-4ECC-B3C3-FC189C293706"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatProduct
        Inherits IPCatEntry
        Shadows ReadOnly Property PCatID As IPCatID
        Shadows ReadOnly Property Name As String
        ReadOnly Property ParentSeries As IPCatSeries
        ReadOnly Property RelatedInstances As IPCatInstanceCollection
        ReadOnly Property ProductType As IPCatEntryType
        Shadows ReadOnly Property ParentEntry As IPCatEntry
        Property [Alias] As String
        ReadOnly Property ReferenceCode As String
        ReadOnly Property MXD As ICKBFile
        ReadOnly Property ID As IPCatID
    End Interface
End Namespace
