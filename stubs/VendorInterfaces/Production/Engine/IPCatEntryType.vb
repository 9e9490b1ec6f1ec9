' Stand-in for the vendor product catalog's IPCatEntryType interface (the type of an AOI or product, e.g. a chart type).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("5E44FF3E-48C4-46F1-AB55-A4B5C80E4C76"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatEntryType
        ReadOnly Property Name As String
    End Interface
End Namespace
