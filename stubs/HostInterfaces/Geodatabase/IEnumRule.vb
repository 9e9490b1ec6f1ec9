' Stand-in for the host's IEnumRule interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("0373B83F-B1DB-48D0-888D-FBE06CE4743D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumRule
        Function [Next]() As IRule
        Sub Reset()
    End Interface
End Namespace
