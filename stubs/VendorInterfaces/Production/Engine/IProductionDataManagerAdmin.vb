' Stand-in for the vendor framework's IProductionDataManagerAdmin interface (registers production databases).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("EBA24B22-1A5C-4A79-83E7-C36B043B5D5F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IProductionDataManagerAdmin

    End Interface
End Namespace
