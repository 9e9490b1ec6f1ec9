' Stand-in for the host's IScratchWorkspaceFactory2 interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("3E203964-201A-45D8-84E8-6D0A36B18C3F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IScratchWorkspaceFactory2
        Inherits IScratchWorkspaceFactory
    End Interface
End Namespace
