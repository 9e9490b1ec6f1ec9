' Stand-in for the host's IInvalidArea interface (display: an area of a display to redraw).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Display
    <ComImport, Guid("5BEDAD59-6032-4644-ACD9-4C826E11CA21"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IInvalidArea
        WriteOnly Property Display As IScreenDisplay
        Sub Add(obj As Object)
        Sub Invalidate(screenCache As Short)
    End Interface
End Namespace
