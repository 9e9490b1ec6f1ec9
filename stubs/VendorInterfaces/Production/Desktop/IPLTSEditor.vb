' Stand-in for the vendor framework's IPLTSEditor interface (the production editor extension).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Desktop
    <ComImport, Guid("92C89033-57B2-4B83-A438-0D3CF145CB24"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPLTSEditor
        ReadOnly Property FeatureManager As IFeatureManager
    End Interface
End Namespace
