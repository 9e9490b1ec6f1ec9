' Stand-in for the host's IStream interface (system library: a byte stream that persisted objects write to).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("C84CF6BA-7584-4C47-BAF3-B845667A7251"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IStream
    End Interface
End Namespace
