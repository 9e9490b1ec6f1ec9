' Stand-in for the host's IProperty interface (geodatabase): a named value.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("4d7df5c9-d6fe-4676-b9a0-4cbfc48c92a5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IProperty
        Property Name As String
        Property Value As Object
    End Interface
End Namespace
