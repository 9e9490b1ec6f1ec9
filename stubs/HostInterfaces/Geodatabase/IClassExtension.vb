' Stand-in for the host's IClassExtension interface (geodatabase): a class extension, started with its class.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("B9EB94EA-A31E-4EC5-857E-10FA8ECD408D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IClassExtension
        Sub Init(ByVal pClassHelper As IClassHelper, ByVal pExtensionProperties As Global.ESRI.ArcGIS.esriSystem.IPropertySet)
        Sub Shutdown()
    End Interface
End Namespace
