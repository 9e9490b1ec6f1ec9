' Stand-in for the host's IDatabaseConnectionInfo2 interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("61FAE835-F6B4-4A02-9F37-6A0B1D911DD8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IDatabaseConnectionInfo2
        Inherits IDatabaseConnectionInfo
        ReadOnly Property ConnectionDBMS As esriConnectionDBMS
    End Interface
End Namespace
