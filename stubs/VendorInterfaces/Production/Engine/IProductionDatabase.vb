' Stand-in for the vendor framework's production database: the workspace that holds the production data.
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("9F4AC751-2807-4D18-A521-E561574160F5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IProductionDatabase
        Inherits IProductEnvironment
        Shadows Function FindComponentByName(ByVal sName As String) As Object
        ReadOnly Property Workspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace
        ReadOnly Property Owner As String
        ReadOnly Property ActiveModelVersion As ICDRModelVersion
        Sub Save(ByVal pTrackCancel As Object, ByVal pStepProgressor As Object)
        Function TableExists(ByVal sTableName As String) As Boolean
        Function OpenTable(ByVal sName As String) As Global.ESRI.ArcGIS.Geodatabase.ITable
    End Interface
End Namespace
