' Stand-in for the host's IWorkspaceName2 interface (geodatabase).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("3B3AE2E8-67B8-49D4-B9DD-585891A5775D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IWorkspaceName2
        ReadOnly Property ConnectionString As String
    End Interface
End Namespace
