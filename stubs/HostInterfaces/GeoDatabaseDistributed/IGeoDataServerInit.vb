' Stand-in for the host's IGeoDataServerInit interface (distributed geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.GeoDatabaseDistributed
    <ComImport, Guid("7F2E4680-9DC8-45BA-A002-5312620116A8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGeoDataServerInit
        Sub InitWithWorkspace(Workspace As IWorkspace)
    End Interface
End Namespace
