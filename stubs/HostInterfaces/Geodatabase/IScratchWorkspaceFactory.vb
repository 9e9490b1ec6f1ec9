' Stand-in for the host's IScratchWorkspaceFactory interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("7F735038-0ABA-47AA-ADF8-CDF03ABFE856"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IScratchWorkspaceFactory
        Function CreateNewScratchWorkspace() As IWorkspace
        ReadOnly Property DefaultScratchWorkspace As IWorkspace
    End Interface
End Namespace
