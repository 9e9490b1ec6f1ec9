' Stand-in for the reviewer library's session name entry.
Imports System.Runtime.InteropServices

Namespace ESRI.Reviewer.Public.Engine
    <ComImport, Guid("A27238AF-817D-4D78-8083-3A187251A471"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRevSessionName
        ReadOnly Property Name As String
        ReadOnly Property ID As Integer
        ReadOnly Property VersionName As String
    End Interface
End Namespace
