' Stand-in for the vendor framework's product environment: finds its named components (environments, managers).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("455CFF44-FACE-4AC3-961A-6DFD5A560550"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IProductEnvironment
        Function FindComponentByName(ByVal sName As String) As IProductComponent
        Sub Save(ByVal ipTrackCancel As Global.ESRI.ArcGIS.esriSystem.ITrackCancel, ByVal ipMessages As Global.ESRI.ArcGIS.Geodatabase.IGPMessages)
    End Interface
End Namespace
