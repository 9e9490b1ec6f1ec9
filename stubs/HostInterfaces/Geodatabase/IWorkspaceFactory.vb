' Stand-in for the host's IWorkspaceFactory interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    ''' <summary>
    ''' The host interface also has Copy, Move, ContainsWorkspace and GetWorkspaceName.
    ''' </summary>
    <ComImport, Guid("A31A5C58-09CA-4168-8E44-D77325C2661C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IWorkspaceFactory
        Function OpenFromFile(fileName As String, hWnd As Integer) As IWorkspace
        Function Open(ConnectionProperties As IPropertySet, hWnd As Integer) As IWorkspace
        Function Create(parentDirectory As String, Name As String, ConnectionProperties As IPropertySet, hWnd As Integer) As IWorkspaceName
        Function IsWorkspace(fileName As String) As Boolean
        Function GetClassID() As UID
        ReadOnly Property WorkspaceDescription(plural As Boolean) As String
        ReadOnly Property WorkspaceType As esriWorkspaceType
        Function ReadConnectionPropertiesFromFile(fileName As String) As IPropertySet
    End Interface
End Namespace
