' Stand-in for the host's IGPDomain interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Catalog
Imports ESRI.ArcGIS.Geoprocessing

Namespace ESRI.ArcGIS.Geodatabase
    ''' <summary>
    ''' This stub declares no members, unlike the host's IGPDomain, which has MemberOf.
    ''' </summary>
    <ComImport, Guid("365693FC-84E8-42B4-BB2E-4214F722CAFA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPDomain
    End Interface
End Namespace
