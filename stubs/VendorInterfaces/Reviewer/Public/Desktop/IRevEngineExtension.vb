' Stand-in for the reviewer library's engine extension: the session in use.
Imports System.Runtime.InteropServices

Namespace ESRI.Reviewer.Public.Desktop
    <ComImport, Guid("AB57CD26-DCFE-4EFE-9113-9D2B169C8DF2"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRevEngineExtension
        ReadOnly Property ReviewerSession As Global.ESRI.Reviewer.Public.Engine.IRevSession
        Sub StartSession(ByVal pSession As Global.ESRI.Reviewer.Public.Engine.IRevSession)
        Sub StopSession()
    End Interface
End Namespace
