' Stand-in for the host's IGPReplicas interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("3F38F0F2-0892-4319-911E-7961CE290F75"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPReplicas
        ReadOnly Property Count As Integer
        ReadOnly Property Element(Index As Integer) As IGPReplica
    End Interface
End Namespace
