' Stand-in for the vendor framework's IProductionDatabaseWorkspaceFactory interface (checks a production database's schema).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("507E1B58-7213-48F6-906B-94FEE7AED839"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IProductionDatabaseWorkspaceFactory
        Function IsUpToDate(ByVal ipWorkspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace) As Boolean
        Function IsUpToDate(ByVal ipWorkspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace, ByVal sTableName As String) As productionWorkspaceVersionStatus
    End Interface
End Namespace
