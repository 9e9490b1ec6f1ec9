' Stand-in for the host's IVersion2 interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("F5200A8A-D730-41C9-BA9B-529AD81DC612"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IVersion2
        Inherits IVersion
        Sub RefreshVersion()
    End Interface
End Namespace
