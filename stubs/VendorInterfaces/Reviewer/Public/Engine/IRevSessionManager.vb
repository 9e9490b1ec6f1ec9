' Stand-in for the reviewer library's session manager: makes, lists and loads the sessions of a workspace.
Imports System.Runtime.InteropServices

Namespace ESRI.Reviewer.Public.Engine
    <ComImport, Guid("5C1958A8-A5AE-4A1A-A73B-D2ED56372A85"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRevSessionManager
        Function WorkspaceContainsRevTables(ByVal pWorkspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace, ByVal bCheckVersion As Boolean) As Boolean
        Function NewRevSession(ByVal pWorkspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace, ByVal sVersion As String, ByVal sUserName As String, ByVal sConfigKeyword As String, ByVal pOptions As Object) As IRevSession
        Function LoadRevSession(ByVal pWorkspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace, ByVal lSessionID As Integer, ByVal sVersion As String, ByVal pOptions As Object) As IRevSession
        Function GetRevSessionNames(ByVal pWorkspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace) As IRevSessionNameEnum
    End Interface
End Namespace
