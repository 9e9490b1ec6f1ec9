' Stand-in for the host's IGPString interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Catalog
Imports ESRI.ArcGIS.Geoprocessing

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("3F825068-105E-4C46-AEBF-A9194AB342B2"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPString
        Property Value As String
    End Interface
End Namespace
