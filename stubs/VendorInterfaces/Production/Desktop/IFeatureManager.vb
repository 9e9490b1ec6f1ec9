' Stand-in for the vendor framework's IFeatureManager interface (the feature manager window).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Desktop
    <ComImport, Guid("5521A369-498F-46C5-8EDC-EF30FD436730"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFeatureManager
        Sub AddSelectedRows(ByVal ipCursor As Global.ESRI.ArcGIS.Geodatabase.ICursor)
    End Interface
End Namespace
