' Stand-in for the vendor framework's IRoundedValue interface (a value rounded by a rounding rule, in its integer and fractional parts).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("C6B52E08-2CBA-41E2-A2EB-3B561C01981E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRoundedValue
        ReadOnly Property Fractional As Integer
        ReadOnly Property FractionalString As String
        ReadOnly Property FractionalUnits As Integer
        ReadOnly Property [Integer] As Integer
        ReadOnly Property IntegerString As String
        ReadOnly Property IntegerUnits As Integer
        ReadOnly Property Value As Double
        ReadOnly Property ValueString As String
        Sub GetDelimitedValueString(ByVal sDelim As String, <Out> ByRef sDelimValue As String)
    End Interface
End Namespace
