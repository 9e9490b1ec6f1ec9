' Stand-in for the vendor framework's IPersistStreamHelper interface: reads and writes values and objects on a stream.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem

Namespace ESRI.Production.Engine
    <ComImport, Guid("26DB67EF-26E9-419F-890E-BDA4A0F7C510"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPersistStreamHelper
        Function ReadBoolean(pstm As IStream) As Boolean
        Function ReadDouble(pstm As IStream) As Double
        Function ReadInt16(pstm As IStream) As Short
        Function ReadInt32(pstm As IStream) As Integer
        Function ReadInt64(pstm As IStream) As Long
        Function ReadString(pstm As IStream) As String
        Function ReadObject(pstm As IStream) As IPersist
        Function ReadObjectSafely(pstm As IStream) As IPersist
        Sub SaveBoolean(pstm As IStream, Value As Boolean)
        Sub SaveDouble(pstm As IStream, Value As Double)
        Sub SaveInt16(pstm As IStream, Value As Short)
        Sub SaveInt32(pstm As IStream, Value As Integer)
        Sub SaveInt64(pstm As IStream, Value As Long)
        Sub SaveString(pstm As IStream, Value As String)
        Sub SaveObject(pstm As IStream, Value As Object)
        Sub SaveObjectSafely(pstm As IStream, Value As Object)
        Function ReadObject(pstm As IMemoryBlobStream) As IPersist
    End Interface
End Namespace
