' Stand-in for the host's IDatasetName interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("C9D20583-DB8D-47FF-9275-06DBA38CC731"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IDatasetName
        Property Name As String
        ReadOnly Property Type As esriDatasetType
        ReadOnly Property Category As String
        Property WorkspaceName As IWorkspaceName
        ReadOnly Property SubsetNames As IEnumDatasetName
    End Interface
End Namespace
