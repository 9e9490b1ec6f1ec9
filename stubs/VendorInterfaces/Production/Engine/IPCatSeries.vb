' Stand-in for the vendor product catalog's series (the parent of products).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("978558EF-ECA4-4B85-9A24-5513D07FC967"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatSeries
        ReadOnly Property PCatID As IPCatID
        ReadOnly Property Name As String
        ReadOnly Property ParentClass As IPCatClass
        ReadOnly Property RelatedProducts As IPCatProductCollection
        Function GetProductByName(ByVal sName As String) As IPCatProduct
    End Interface
End Namespace
