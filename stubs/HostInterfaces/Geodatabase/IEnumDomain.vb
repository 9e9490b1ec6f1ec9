' Stand-in for the host's IEnumDomain interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("7DFA618C-AA58-4B6E-9827-7026BDD4AA15"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumDomain
        Function [Next]() As IDomain
        Sub Reset()
    End Interface
End Namespace
