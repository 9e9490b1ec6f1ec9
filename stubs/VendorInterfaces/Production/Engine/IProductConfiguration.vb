' Stand-in for the vendor framework's IProductConfiguration interface (a production database's product: its support tables, common fields and settings).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("AF479BCA-DAEB-4D09-B1A6-70AE14995C3B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IProductConfiguration
        ReadOnly Property Workspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace
        ReadOnly Property Product As String
        ReadOnly Property FeatureDataset As String
        ReadOnly Property ImportMultipleProducts As Boolean
        ReadOnly Property RequireVerifyValue As Boolean
        Function GetSupportTable(ByVal sTableKey As String) As String
        Function GetCommonField(ByVal sFieldKey As String) As String
    End Interface
End Namespace
