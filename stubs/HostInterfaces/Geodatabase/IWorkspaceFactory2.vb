' Stand-in for the host's IWorkspaceFactory2 interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("4C6724FF-92C8-4620-B23B-608759581D28"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IWorkspaceFactory2
        Inherits IWorkspaceFactory
        Function OpenFromString(connectStr As String, hWnd As Integer) As IWorkspace
    End Interface
End Namespace
