' Stand-in for the host's IMemoryBlobStream interface (system library).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("8167204F-A313-43DB-9172-FB902AA4C86C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IMemoryBlobStream
        ReadOnly Property Size As UInteger
        Sub ImportFromMemory(ByRef Data As Byte, Size As UInteger)
        Sub SaveToFile(fileName As String)
        Sub LoadFromFile(fileName As String)
    End Interface
End Namespace
