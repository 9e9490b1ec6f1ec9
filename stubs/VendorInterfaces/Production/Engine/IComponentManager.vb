' Stand-in for the vendor framework's IComponentManager interface (the components of a product environment).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("4C1E9DCC-60A3-4E4E-B736-9941D609B814"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IComponentManager
        Function FindComponentByName(ByVal sName As String) As Object
    End Interface
End Namespace
