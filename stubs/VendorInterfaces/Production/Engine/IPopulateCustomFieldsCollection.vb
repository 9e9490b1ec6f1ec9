' Stand-in for the vendor framework's IPopulateCustomFieldsCollection interface (the custom field populators of a product configuration).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("DA707AEC-7A63-43D8-9241-0D851A32C27D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPopulateCustomFieldsCollection
        ReadOnly Property Count As Integer
        Function Item(ByVal lIndex As Integer) As IPopulateCustomFields
    End Interface
End Namespace
