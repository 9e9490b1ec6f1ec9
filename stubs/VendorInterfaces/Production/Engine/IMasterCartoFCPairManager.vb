' Stand-in for the vendor framework's IMasterCartoFCPairManager interface (the pairs of master and cartographic feature classes of a production database).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("5BE911F3-3EFA-45ED-ACC4-F8B8C6A9BA75"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IMasterCartoFCPairManager
        Sub Initialize(ByVal ipWorkspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace, ByVal blnRefresh As Boolean)
        Function GetMasterCartoFCPairDictionary() As IMasterCartoFCPairDictionary
    End Interface
End Namespace
