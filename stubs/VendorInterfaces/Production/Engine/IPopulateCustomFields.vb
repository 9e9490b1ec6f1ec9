' Stand-in for the vendor framework's IPopulateCustomFields interface (one populator of a product's custom fields).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("7D5D4DAE-5CF9-4DBE-B81D-2AC807A55CEC"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPopulateCustomFields
    End Interface
End Namespace
