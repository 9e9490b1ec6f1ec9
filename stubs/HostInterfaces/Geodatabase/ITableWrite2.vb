' Stand-in for the host's ITableWrite2 interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("32DD45B2-6D60-4DA6-954E-53AFDC8BF099"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITableWrite2
        Inherits ITableWrite
    End Interface
End Namespace
