' Stand-in for the vendor framework's IUnitsConverter interface (converts values by the unit conversion rules).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("E7493D26-E0B5-4CB8-8B7C-BF7D9BC39AFA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IUnitsConverter
        WriteOnly Property [Default] As Integer
        Function Convert(ByVal dValue As Double) As Double
        Function ConvertSpecial(ByVal lConversionID As Integer, ByVal dValue As Double) As Double
    End Interface
End Namespace
