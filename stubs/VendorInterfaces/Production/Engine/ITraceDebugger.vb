' Stand-in for the vendor framework's ITraceDebugger interface (a debug log writer).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("FDB57DFE-9B0E-472C-9F1C-41EEC1842A53"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITraceDebugger
        Sub SetDebugFile(ByVal sFilePath As String)
        Sub ClearDebugFile()
        Sub PrintDebug(ByVal sMessage As String)
        Sub TurnOn()
        Sub TurnOff()
        Sub SetIndentSize(ByVal lSize As Integer)
        Sub AddIndent()
        Sub RemoveIndent()
    End Interface
End Namespace
