' Stand-in for the vendor framework's IPLTSDesktopUtils interface (desktop helpers: extension state, file browsing).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Desktop
    <ComImport, Guid("D2D22FD0-E559-464C-A918-9AD379EEDA7E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPLTSDesktopUtils
        Function Extension_IsEnabled(ByVal sExtensionName As String, ByVal ipApp As Global.ESRI.ArcGIS.Framework.IApplication) As Boolean
        Function BrowseForTextFile(ByVal hWnd As Integer, ByVal sTitle As String, ByVal sButtonCaption As String, ByVal sInitialFile As String) As String
        Function BrowseForWorkspace(ByVal hWnd As Integer, ByVal sTitle As String, ByVal sButtonCaption As String, ByVal sStartingLocation As String) As Global.ESRI.ArcGIS.Geodatabase.IWorkspace
        Function BrowseForFeatureClass(ByVal hWnd As Integer, ByVal sTitle As String, ByVal sButtonCaption As String, ByVal sStartingLocation As String) As Global.ESRI.ArcGIS.Geodatabase.IFeatureClass
    End Interface
End Namespace
