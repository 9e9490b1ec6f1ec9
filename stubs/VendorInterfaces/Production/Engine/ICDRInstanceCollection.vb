' Stand-in for the vendor framework's ICDRInstanceCollection interface (the product instances maintained in a production database).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("972EF156-3AE8-482C-8BCD-C744BEAD99CE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICDRInstanceCollection
        ReadOnly Property Count As Integer
        Function Item(ByVal Index As Integer) As ICDRInstance
    End Interface
End Namespace
