' Stand-in for the host's IWorkspace2 interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("BDAFA585-450A-4473-968F-614DDFD0DFD3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IWorkspace2
        ReadOnly Property NameExists(DatasetType As esriDatasetType, Name As String) As Boolean
    End Interface
End Namespace
