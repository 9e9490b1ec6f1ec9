' Stand-in for the vendor framework's IProductLibraryBrowser interface (the dialog that chooses a product library workspace).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Desktop
    <ComImport, Guid("6FB7A981-6D2C-4386-B2F6-929B635EA69C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IProductLibraryBrowser
        Property UpgradeModeSupported As Boolean
        Sub DoModal(ByVal hWndParent As Integer)
        ReadOnly Property WasCancelled As Boolean
        ReadOnly Property Workspace As IWorkspace
        ReadOnly Property OwnerName As String
    End Interface
End Namespace
