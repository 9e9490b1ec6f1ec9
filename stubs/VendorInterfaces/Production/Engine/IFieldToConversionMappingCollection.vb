' Stand-in for the vendor framework's IFieldToConversionMappingCollection interface (which conversion applies to which field).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("0E915F33-1919-454E-A8B8-F3C2A0F9D9F0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFieldToConversionMappingCollection
        ReadOnly Property Count As Integer
    End Interface
End Namespace
