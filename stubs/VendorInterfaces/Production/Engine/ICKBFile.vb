' Stand-in for the vendor framework's ICKBFile interface (a file kept in the product library, with versions and check-out).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("FF62E42C-0F7A-4E4D-B519-1941B80E2C7E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICKBFile
        ReadOnly Property Name As String
    End Interface
End Namespace
