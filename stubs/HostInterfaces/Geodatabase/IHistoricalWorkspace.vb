' Stand-in for the host's IHistoricalWorkspace interface (geodatabase).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("99F1CAD0-0141-49EE-BFF2-307148A170A6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IHistoricalWorkspace
        Sub AddHistoricalMarker(Name As String, TimeStamp As Date)
    End Interface
End Namespace
