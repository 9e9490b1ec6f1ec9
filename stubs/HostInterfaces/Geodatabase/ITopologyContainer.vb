' Stand-in for the host's ITopologyContainer interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("fb366795-513d-44cf-9d5d-1c62bb6d06be"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITopologyContainer
        ReadOnly Property DefaultClusterTolerance As Double
        Function CreateTopology(Name As String, ClusterTolerance As Double, maxGeneratedErrorCount As Integer, ConfigurationKeyword As String) As ITopology
    End Interface
End Namespace
