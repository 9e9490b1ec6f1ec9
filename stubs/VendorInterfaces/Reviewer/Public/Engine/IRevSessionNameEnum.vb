' Stand-in for the reviewer library's list of session names.
Imports System.Runtime.InteropServices

Namespace ESRI.Reviewer.Public.Engine
    <ComImport, Guid("702FB58B-A40E-4069-A286-3E2971A7295A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRevSessionNameEnum
        Sub Reset()
        Function [Next]() As IRevSessionName
    End Interface
End Namespace
