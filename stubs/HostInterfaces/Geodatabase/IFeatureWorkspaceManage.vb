' Stand-in for the host's IFeatureWorkspaceManage interface (geodatabase): datasets deleted by name.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("BE1BF6CB-E944-4BF2-9D2C-4590FC2A16B1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFeatureWorkspaceManage
        Sub DeleteByName(aName As IDatasetName)
    End Interface
End Namespace
