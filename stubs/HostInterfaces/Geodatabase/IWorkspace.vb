' Stand-in for the host's IWorkspace interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("2D748CB0-CA6B-4462-9F63-289D1CD63AD3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IWorkspace
        ReadOnly Property PathName As String
        ReadOnly Property Type As esriWorkspaceType
        ReadOnly Property ConnectionProperties As IPropertySet
        ReadOnly Property WorkspaceFactory As IWorkspaceFactory
        ReadOnly Property DatasetNames(DatasetType As esriDatasetType) As IEnumDatasetName
        ReadOnly Property Datasets(DatasetType As esriDatasetType) As IEnumDataset
        Function IsDirectory() As Boolean
        Function Exists() As Boolean
        Sub ExecuteSQL(sqlStmt As String)
    End Interface
End Namespace
