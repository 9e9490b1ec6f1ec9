' Stand-in for the host's IExtensionManager interface (esriSystem): the extensions of an application.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("0B1107DA-E8EF-458D-B6A2-81E0CDFE1DF1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IExtensionManager
        Function FindExtension(ByVal nameOrID As Object) As IExtension
    End Interface
End Namespace
