' Stand-in for the vendor framework's ICKBFileManager interface (creates and deletes the product library's files).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("4517BAA5-2CD9-40B5-8BF2-DC92DB28BB2B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICKBFileManager
        Function GetAll() As ICKBFileCollection
    End Interface
End Namespace
