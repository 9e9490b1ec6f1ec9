' Stand-in for the host's IQueryFilter2 interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("EB7DDD75-7C89-4886-963A-B2ADB4768F88"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IQueryFilter2
        Inherits IQueryFilter
    End Interface
End Namespace
