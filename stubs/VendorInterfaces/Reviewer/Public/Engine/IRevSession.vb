' Stand-in for the reviewer library's session: a numbered session of the reviewer tables of a workspace.
Imports System.Runtime.InteropServices

Namespace ESRI.Reviewer.Public.Engine
    <ComImport, Guid("4E43C960-FE34-4D66-8768-BBA0C449492C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRevSession
        ReadOnly Property SessionID As Integer
        Property SessionName As String
        ReadOnly Property Version As String
        ReadOnly Property UserName As String
        ReadOnly Property ReviewerTableWorkspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace
        Property RevTablePropertiesID As Integer
        ReadOnly Property TableWriter As IRevTableWriter
    End Interface
End Namespace
