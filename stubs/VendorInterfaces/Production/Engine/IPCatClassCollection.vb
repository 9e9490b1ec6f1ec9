' Stand-in for the vendor product catalog's collection of classes.
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("3C8065B9-6353-42A9-A3A7-D17B0F0EC3B7"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatClassCollection
        ReadOnly Property Count As Integer
        Function Item(ByVal lIndex As Integer) As IPCatClass
        Function Entry(ByVal lIndex As Integer) As IPCatEntry
    End Interface
End Namespace
