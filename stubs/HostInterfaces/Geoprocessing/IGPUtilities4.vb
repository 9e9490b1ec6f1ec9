' Stand-in for the host's IGPUtilities4 interface (geoprocessing).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geoprocessing
    <ComImport, Guid("1786AA76-C9C0-4806-B8C5-704068E32E70"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPUtilities4
        Inherits IGPUtilities3
        Function OpenFromString(catalogPath As String) As Object
    End Interface
End Namespace
