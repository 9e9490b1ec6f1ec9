' Stand-in for the vendor framework's IPLTSUtils interface (helpers over rows, tables, workspaces, maps and geometries).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("262ED777-C560-4258-B9A3-EA95F7700971"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPLTSUtils
        Function Row_FindValueBSTR(ByVal ipRow As Global.ESRI.ArcGIS.Geodatabase.IRow, ByVal sFieldName As String, ByVal bRaiseError As Boolean) As String
        Function Row_FindValueDOUBLE(ByVal ipRow As Global.ESRI.ArcGIS.Geodatabase.IRow, ByVal sFieldName As String, ByVal bRaiseError As Boolean) As Double
        Function Row_FindValueLONG(ByVal ipRow As Global.ESRI.ArcGIS.Geodatabase.IRow, ByVal sFieldName As String, ByVal bRaiseError As Boolean) As Integer
        Function Row_FindValueSHORT(ByVal ipRow As Global.ESRI.ArcGIS.Geodatabase.IRow, ByVal sFieldName As String, ByVal bRaiseError As Boolean) As Short
        Function Row_FindValueVARIANT(ByVal ipRow As Global.ESRI.ArcGIS.Geodatabase.IRow, ByVal sFieldName As String) As Object
        Function Table_GetDatabase(ByVal ipTable As Global.ESRI.ArcGIS.Geodatabase.ITable) As String
        Function Table_GetOwner(ByVal ipTable As Global.ESRI.ArcGIS.Geodatabase.ITable) As String
        Function Table_GetName(ByVal ipTable As Global.ESRI.ArcGIS.Geodatabase.ITable) As String
        Function Table_GetTableFromTable(ByVal ipTable As Global.ESRI.ArcGIS.Geodatabase.ITable, ByVal sTableName As String) As Global.ESRI.ArcGIS.Geodatabase.ITable
        Function Table_IsEditable(ByVal ipTable As Global.ESRI.ArcGIS.Geodatabase.ITable) As Boolean
        Function Workspace_DatasetExists(ByVal ipWorkspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace, ByVal sName As String) As Boolean
        Function Workspace_FindQualifiedDatasetName(ByVal ipWorkspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace, ByVal eType As Global.ESRI.ArcGIS.Geodatabase.esriDatasetType, ByVal sName As String) As String
        Function Workspace_GetTime(ByVal ipWorkspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace) As String
        Function Workspace_IsWorkspaceEqual(ByVal ipWorkspace1 As Global.ESRI.ArcGIS.Geodatabase.IWorkspace, ByVal ipWorkspace2 As Global.ESRI.ArcGIS.Geodatabase.IWorkspace) As Boolean
        Function Workspace_OpenTable(ByVal ipWorkspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace, ByVal sName As String) As Global.ESRI.ArcGIS.Geodatabase.ITable
        Function Workspace_OpenFeatureClass(ByVal ipWorkspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace, ByVal sName As String) As Global.ESRI.ArcGIS.Geodatabase.IFeatureClass
        Function Workspace_TableExists(ByVal ipFeatureWorkspace As Global.ESRI.ArcGIS.Geodatabase.IFeatureWorkspace, ByVal sName As String) As Boolean
        Function DatasetName_CheckPrivileges(ByVal sDatasetName As String, ByVal lPrivilege As Integer) As Boolean
        Function Dataset_HasVersionedTopology(ByVal ipDataset As Global.ESRI.ArcGIS.Geodatabase.IDataset) As Boolean
        Function FeatureClass_IsZAware(ByVal ipFeatureClass As Global.ESRI.ArcGIS.Geodatabase.IFeatureClass) As Boolean
        Sub Geometry_MakeZAware(ByVal ipGeometry As Global.ESRI.ArcGIS.Geometry.IGeometry, ByVal bZAware As Boolean)
        Function GetDirectoryPath(ByVal eDirectory As productionDirectoryPath) As String
        Function Map_GetLayerFromName(ByVal ipMap As Global.ESRI.ArcGIS.Carto.IMap, ByVal sLayerName As String, ByVal bSearchGroups As Boolean) As Global.ESRI.ArcGIS.Carto.ILayer
    End Interface
End Namespace
