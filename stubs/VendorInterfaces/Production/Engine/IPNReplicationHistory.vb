' Stand-in for the vendor framework's IPNReplicationHistory interface (one replica update file of a product, as kept in the product library).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("7A91C3AB-A050-4018-A980-5553C1A51830"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPNReplicationHistory
        ReadOnly Property ReplicaName As String
        ReadOnly Property CKBFile As ICKBFile
        ReadOnly Property CreationDate As Date
    End Interface
End Namespace
