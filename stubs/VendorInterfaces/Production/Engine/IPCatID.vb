' Stand-in for the vendor product catalog's PCat identifier (class, series, product and instance names; the path is the chart's MAPID).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("B2C57F03-70B9-4E54-BB38-448F028F7096"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatID
        ReadOnly Property Path As String
        ReadOnly Property ClassName As String
        ReadOnly Property SeriesName As String
        ReadOnly Property ProductName As String
        ReadOnly Property InstanceName As String
        ReadOnly Property EntryLevel As pcatEntryLevel
        Function Compare(ByVal other As IPCatID) As Boolean
    End Interface
End Namespace
