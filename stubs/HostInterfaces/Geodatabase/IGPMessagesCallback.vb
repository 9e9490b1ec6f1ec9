' Stand-in for the host's IGPMessagesCallback interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("C37ADFC7-F5CC-42C8-8D32-0DEC5002902E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPMessagesCallback
        Sub MessageAdded(Message As IGPMessage)
    End Interface
End Namespace
