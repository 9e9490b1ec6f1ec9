' Stand-in for the host's IGPEnvironment interface (geoprocessing).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Catalog

Namespace ESRI.ArcGIS.Geoprocessing
    ''' <summary>
    ''' Lacks ArcObjects' DataType and DisplayName properties.
    ''' </summary>
    <ComImport, Guid("D98A5E4B-5D8E-40DA-B7FB-C73F3BEE075E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPEnvironment
        Property Name As String
        Property Value As IGPValue
    End Interface
End Namespace
