' Stand-in for the host's IVersionedWorkspace3 interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("09746942-F41F-49D4-A4D8-620AA418DEB8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IVersionedWorkspace3
        Inherits IVersionedWorkspace
    End Interface
End Namespace
