' Stand-in for the vendor framework's ICKBFileManager interface (creates and deletes the product library's files).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("4517BAA5-2CD9-40B5-8BF2-DC92DB28BB2B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICKBFileManager
        Function GetAll() As ICKBFileCollection
        Function CreateCKBFile(ByVal sName As String, ByVal sDescription As String, ByVal sExtension As String, ByVal sSourceLocation As String, ByVal sComment As String, ByVal ipTrackCancel As Object) As ICKBFile
        Sub DeleteCKBFile(ByVal ipFile As ICKBFile)
    End Interface
End Namespace
