' Stand-in for the host's IGPMessage interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("DBCC5D1D-ADAC-4260-9F8B-06618D23D8BC"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPMessage
        Property Type As esriGPMessageType
        Property ErrorCode As Integer
        Property Description As String
        Function IsError() As Boolean
        Function IsWarning() As Boolean
        Function IsInformational() As Boolean
        Function IsAbort() As Boolean
    End Interface
End Namespace
