' Stand-in for the vendor framework's IUnitConversionsCollection interface (the unit conversion rules of a product library).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("8E86751B-48AB-4289-B25D-0D43F41C0FB9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IUnitConversionsCollection
        ReadOnly Property Count As Integer
    End Interface
End Namespace
