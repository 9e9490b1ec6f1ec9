' Stand-in for the vendor framework's product library: the workspace that holds the product catalog.
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("BA5AAAAD-E741-457D-ABA0-FD407E193456"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IProductLibrary
        Inherits IProductEnvironment
        Shadows Function FindComponentByName(ByVal sName As String) As Object
        ReadOnly Property Workspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace
        ReadOnly Property Owner As String
        ReadOnly Property ComponentManager As IComponentManager
        Function OpenTable(ByVal sName As String) As Global.ESRI.ArcGIS.Geodatabase.ITable
        Sub Refresh()
        Sub Initialize(ByVal sOwner As String, ByVal ipWorkspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace)
    End Interface
End Namespace
