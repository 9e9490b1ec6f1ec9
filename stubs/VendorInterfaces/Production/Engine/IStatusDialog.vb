' Stand-in for the vendor framework's IStatusDialog interface (a progress dialog that collects messages).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("CFABC58C-0FE4-45D3-B974-0AEDDDAD98C9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IStatusDialog
        Property Cancellable As Boolean
        ReadOnly Property TrackCancel As Global.ESRI.ArcGIS.esriSystem.ITrackCancel
        ReadOnly Property GPMessages As Global.ESRI.ArcGIS.Geodatabase.IGPMessages
        Sub DoModal()
        Sub ProcessFinished()
        Sub InitializeWithProgression(ByVal sTitle As String, ByVal sCaption As String, ByVal sDescription As String, ByVal hWnd As Integer, ByVal eProgressorType As productionProgressorType)
    End Interface
End Namespace
