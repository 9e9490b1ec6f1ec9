' Stand-in for the host's IEnumBSTR interface (system library: an enumeration of strings).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("DC6839AC-E89A-4CDE-9E83-D0889EE2636B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumBSTR
        Function [Next]() As String
        Sub Reset()
    End Interface
End Namespace
