' Stand-in for the host's IWorkspaceName interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("2F1B31DD-9E40-426D-BBA1-2C9548C547FE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IWorkspaceName
        Property PathName As String
        Property WorkspaceFactoryProgID As String
        Property ConnectionProperties As IPropertySet
        ReadOnly Property Type As esriWorkspaceType
        ReadOnly Property WorkspaceFactory As IWorkspaceFactory
    End Interface
End Namespace
