' Stand-in for the reviewer library's administration of the reviewer tables.
Imports System.Runtime.InteropServices

Namespace ESRI.Reviewer.Public.Desktop
    <ComImport, Guid("DD70E7D4-EEA0-4375-949B-BBBABED601EA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRevAdminTableManager
        Function GetTableGUIProperties(ByVal pWorkspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace, ByVal lTablePropertiesID As Integer) As Global.ESRI.ArcGIS.esriSystem.IPropertySet
    End Interface
End Namespace
