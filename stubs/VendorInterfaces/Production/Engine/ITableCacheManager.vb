' Stand-in for the vendor framework's ITableCacheManager interface (caches of a workspace's tables, loaded by name).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("974D120E-33A9-429F-94E0-9263968A23A6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITableCacheManager
        Sub Initialize(ByVal ipWorkspace As IWorkspace)
        Sub LoadTableCache(ByVal sTableName As String, ByVal ipQueryFilter As IQueryFilter, ByVal ipFields As IStringArray, ByVal ipTrackCancel As ITrackCancel)
        Function GetTableCache(ByVal sTableName As String) As ITableCache
        Sub CloseTableCache(ByVal ipTableCache As ITableCache)
    End Interface
End Namespace
