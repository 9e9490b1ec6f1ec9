' Stand-in for the host's IGPReplica interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("590D11B7-FBEF-48E8-BF6C-23BD621C07AC"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPReplica
        ReadOnly Property Name As String
    End Interface
End Namespace
