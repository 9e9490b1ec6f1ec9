' Stand-in for the vendor framework's IFrameworkExtension interface (the production framework extension and its product library).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("916C24A1-9258-45B4-BF7C-533C9AD1E088"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFrameworkExtension
        ReadOnly Property ProductLibrary As IProductLibrary
        ReadOnly Property ApplicationProperties As IArcApplicationProperties
        ReadOnly Property ProductionDataManager As IProductionDataManager
    End Interface
End Namespace
