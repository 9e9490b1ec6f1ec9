' Stand-in for the vendor framework's IUnitsRounder interface (rounds values by one rounding rule).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("7B8B5F67-41FC-4BF4-8DE9-9D60CD8C4A9F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IUnitsRounder
        Function Round(ByVal dValue As Double) As IRoundedValue
    End Interface
End Namespace
