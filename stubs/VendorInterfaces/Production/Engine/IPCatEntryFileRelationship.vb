' Stand-in for the vendor framework's IPCatEntryFileRelationship interface (a product library file related to a catalog entry).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("2369F675-6ED7-4A4A-85BD-1D65A7603CFA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatEntryFileRelationship
        ReadOnly Property CKBFile As ICKBFile
    End Interface
End Namespace
