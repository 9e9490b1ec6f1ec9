' Stand-in for the vendor framework's IPNReplicationHistoryCollection interface (the replica update files of a product).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("470EEC74-37E5-423B-A4E9-924EB7B56033"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPNReplicationHistoryCollection
        ReadOnly Property Count As Integer
        Function Item(ByVal lIndex As Integer) As IPNReplicationHistory
    End Interface
End Namespace
