' Stand-in for the reviewer library's desktop extension.
Imports System.Runtime.InteropServices

Namespace ESRI.Reviewer.Public.Desktop
    <ComImport, Guid("ADD10B94-7738-48E8-BBAF-129B57D77796"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRevExtension
        ReadOnly Property RevEngineExtension As IRevEngineExtension
        ReadOnly Property RevTableGUIProperties As IRevTableGUIProperties
    End Interface
End Namespace
