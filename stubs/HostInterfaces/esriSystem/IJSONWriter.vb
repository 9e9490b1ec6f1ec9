' Stand-in for the host's IJSONWriter interface (system library): writes JSON text into a buffer.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("A6C7C2C5-6E4B-4F3B-9A3E-2D9C4E5F6A71"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IJSONWriter
        Sub WriteToString()
        Sub StartObject()
        Sub EndObject()
        Sub StartArray(Name As String)
        Sub EndArray()
        Sub WriteString(Name As String, Value As String)
        Sub WriteDouble(Name As String, Value As Double)
        Sub WriteBoolean(Name As String, Value As Boolean)
        Function GetStringBuffer() As Byte()
    End Interface
End Namespace
