' Stand-in for the vendor framework's IRoundingRulesCollection interface (the rounding rules of a product library).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("8F1A18E2-9729-498B-8774-4061A1A5ABFD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRoundingRulesCollection
        ReadOnly Property Count As Integer
    End Interface
End Namespace
