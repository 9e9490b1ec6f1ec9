' Stand-in for the vendor product catalog's entry (a solution, class, series, product, instance or AOI).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("35E9B99A-E4C4-40C5-9DB5-92FDB8C1BA68"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatEntry
        ReadOnly Property PCatID As IPCatID
        ReadOnly Property Name As String
        ReadOnly Property ParentEntry As IPCatEntry
    End Interface
End Namespace
