' Stand-in for the vendor framework's IArcApplicationProperties interface (the running desktop application as the framework sees it).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("9136B86B-9DD2-4F1E-84F8-8C42719E8593"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IArcApplicationProperties
        Inherits IProductionAppProperties
        ReadOnly Property ExtensionManager As Global.ESRI.ArcGIS.esriSystem.IExtensionManager
    End Interface
End Namespace
