' Stand-in for the vendor framework's IProductionAppProperties interface (what the framework knows of the running application: the product it works on).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("D838578E-F84A-4120-ABE9-32F85A4FED4D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IProductionAppProperties
        ReadOnly Property CurrentProductID As IPCatID
    End Interface
End Namespace
