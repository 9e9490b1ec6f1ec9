' Stand-in for the reviewer library's list of results.
Imports System.Runtime.InteropServices

Namespace ESRI.Reviewer.Public.Engine
    <ComImport, Guid("F8053311-0E27-401B-819F-33907DE935F0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRevResultEnum
        ReadOnly Property Count As Integer
        Sub Append(ByVal pResult As IRevResult)
        Sub Reset()
        Function [Next]() As IRevResult
    End Interface
End Namespace
