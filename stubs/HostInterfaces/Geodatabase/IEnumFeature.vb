' Stand-in for the host's IEnumFeature interface (geodatabase: an enumeration of features).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("7BBF489A-ADFB-4625-B1CC-E5D4DF476F05"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumFeature
        Function [Next]() As IFeature
        Sub Reset()
    End Interface
End Namespace
