' Stand-in for the host's IEnumName interface (system library).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("F20052F1-707D-4308-B2FF-8A303D0FDE59"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumName
        Sub Reset()
        Function [Next]() As IName
    End Interface
End Namespace
