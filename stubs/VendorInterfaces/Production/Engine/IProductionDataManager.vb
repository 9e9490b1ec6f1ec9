' Stand-in for the vendor framework's IProductionDataManager interface (the production databases the application works with).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("38D95273-5D1D-4942-80CC-8D12AE87BAFE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IProductionDataManager
        Function GetProductionDatabaseByWorkspace(ByVal ipWorkspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace) As IProductionDatabase
    End Interface
End Namespace
