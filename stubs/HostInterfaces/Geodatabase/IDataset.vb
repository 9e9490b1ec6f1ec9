' Stand-in for the host's IDataset interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("D548E142-09AC-4D54-BFC7-AD6960B6B852"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IDataset
        ReadOnly Property Name As String
        ReadOnly Property BrowseName As String
        ReadOnly Property Category As String
        ReadOnly Property FullName As IName
        ReadOnly Property Type As esriDatasetType
        ReadOnly Property Workspace As IWorkspace
        ReadOnly Property Subsets As IEnumDataset
        ReadOnly Property PropertySet As IPropertySet
        Function CanCopy() As Boolean
        Function CanDelete() As Boolean
        Function CanRename() As Boolean
        Function Copy(copyName As String, copyWorkspace As IWorkspace) As IDataset
        Sub Delete()
        Sub Rename(Name As String)
    End Interface
End Namespace
