' Stand-in for the vendor product catalog's collection of products.
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("319594EC-F68E-495A-843D-4D7C54CCF1CC"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatProductCollection
        ReadOnly Property Count As Integer
        Function Item(ByVal lIndex As Integer) As IPCatProduct
    End Interface
End Namespace
