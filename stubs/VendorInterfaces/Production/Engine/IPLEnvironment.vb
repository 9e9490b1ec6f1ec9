' Stand-in for the vendor framework's IPLEnvironment interface (the product library environment component).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("DFD77EF7-C535-4CA7-9EFD-6ED0DBD7D037"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPLEnvironment
        ReadOnly Property CKBFileManager As ICKBFileManager
        ReadOnly Property CurrentUser As ICKBUser

    End Interface
End Namespace
