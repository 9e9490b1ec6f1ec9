' Stand-in for the reviewer library's writer of results to a session's reviewer table.
Imports System.Runtime.InteropServices

Namespace ESRI.Reviewer.Public.Engine
    <ComImport, Guid("5C4D338B-D09F-41C3-B779-C5E52079E50F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRevTableWriter
        Function WriteErrorsToErrorTable(ByVal pResults As IRevResultEnum, ByVal pSession As IRevSession, ByVal pCancel As ICancelProcessDialog, <Out()> ByRef numFailed As Integer) As Global.ESRI.Production.Engine.IPLTSProcessingErrorCollection
    End Interface
End Namespace
