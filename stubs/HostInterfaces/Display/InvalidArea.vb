' Stand-in for the host's InvalidArea interface (display: coclass interface of InvalidArea).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Display
    <ComImport, Guid("FE9EFEA4-965F-430D-8CF0-B705EBB525AB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface InvalidArea
        Inherits IInvalidArea
    End Interface
End Namespace
