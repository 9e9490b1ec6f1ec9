' Stand-in for the host's IRangeDomain interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("E24FC078-A99A-4C83-922A-A97CCD409B63"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRangeDomain
        Property MinValue As Object
        Property MaxValue As Object
    End Interface
End Namespace
