' Stand-in for the vendor framework's IDialog interface (a dialog shown modal or modeless).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("432AB548-5780-4E9A-970B-94330D86DC07"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IDialog
        ReadOnly Property WasCanceled As Boolean
        Sub DoModal(ByVal hWndParent As Integer)
        Sub DoModeless()
        Property DialogText As String
    End Interface
End Namespace
