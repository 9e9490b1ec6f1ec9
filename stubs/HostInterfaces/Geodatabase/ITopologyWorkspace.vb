' Stand-in for the host's ITopologyWorkspace interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("0FC9F16F-9A3A-4F4A-AB84-1E3B989BA38E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITopologyWorkspace
        Function OpenTopology(Name As String) As ITopology
    End Interface
End Namespace
