' Stand-in for the host's IWorkspaceExtensionManager interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("8C540576-1A7B-43FA-B3D2-E47BE2F17A14"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IWorkspaceExtensionManager
        Function FindExtension(extensionCLSID As UID) As Object
    End Interface
End Namespace
