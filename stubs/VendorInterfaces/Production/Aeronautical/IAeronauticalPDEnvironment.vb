' Stand-in for the vendor's IAeronauticalPDEnvironment interface: the aeronautical component of a production
' database environment.
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Aeronautical.Engine.Utilities
    <ComImport, Guid("C505E4A1-BC30-4309-B489-9B427C5FCA46"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IAeronauticalPDEnvironment
        ReadOnly Property ElementCatalogManager As IElementCatalogManager
    End Interface
End Namespace
