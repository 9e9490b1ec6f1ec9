' Stand-in for the vendor framework's ICKBFile interface (a file kept in the product library, with versions and check-out).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("FF62E42C-0F7A-4E4D-B519-1941B80E2C7E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICKBFile
        ReadOnly Property Name As String
        ReadOnly Property Status As ckbFileStatus
        ReadOnly Property Editor As String
        ReadOnly Property Workstation As String
        Property CheckoutLocation As String
        ReadOnly Property CurrentVersion As ICKBFileVersion
        Function CheckOut(ByVal sLocation As String, ByVal ipTrackCancel As Object, ByVal bOverwrite As Boolean) As Boolean
        Sub UndoCheckOut()
        Sub CheckInAsVersion(ByVal tVersion As tagCDBVersionData, ByVal sComment As String, ByVal ipTrackCancel As Object, ByVal bKeepCheckedOut As Boolean, ByVal bKeepLocalCopy As Boolean, ByVal bForce As Boolean)
        Function GetVersion(ByVal tVersion As tagCDBVersionData) As ICKBFileVersion
        Sub DeleteVersion(ByVal ipVersion As ICKBFileVersion)
    End Interface
End Namespace
