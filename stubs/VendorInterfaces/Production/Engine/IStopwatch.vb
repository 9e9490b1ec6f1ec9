' Stand-in for the vendor framework's IStopwatch interface: time elapsed since Start, in seconds.
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("3591BD14-EAA1-4894-8E81-A547812A6111"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IStopwatch
        Sub Start()
        Sub [Stop]()
        ReadOnly Property ElapsedTimeInSeconds As Double
    End Interface
End Namespace
