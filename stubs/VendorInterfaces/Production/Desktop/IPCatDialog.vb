' Stand-in for the vendor framework's IPCatDialog interface (a dialog started on a product library entry).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Desktop
    <ComImport, Guid("3F326C23-50BF-4E16-98F8-449C08A83346"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatDialog
    End Interface
End Namespace
