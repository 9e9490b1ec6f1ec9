' Stand-in for the reviewer library's result specification: the check, error class and type, status and parameters of a result.
Imports System.Runtime.InteropServices

Namespace ESRI.Reviewer.Public.Engine
    <ComImport, Guid("74BBFB9B-31B4-4419-BA04-D691599483AB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRevResultSpecification
        Property CheckName As String
        Property ErrorClass As reviewerErrorClass
        Property ErrorType As Integer
        Property Parameters As String
        Property RevStatus As String
    End Interface
End Namespace
