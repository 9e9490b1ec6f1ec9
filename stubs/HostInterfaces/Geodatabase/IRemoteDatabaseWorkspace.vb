' Stand-in for the host's IRemoteDatabaseWorkspace interface (geodatabase): marks a workspace of a database server (the store's are local).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("46F5503A-E396-4359-BE04-07B659C61255"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRemoteDatabaseWorkspace
    End Interface
End Namespace
