' Stand-in for the host's IFeatureClassWrite interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    ''' <summary>
    ''' The library's WriteFeatures and RemoveFeatures set variants are absent.
    ''' </summary>
    <ComImport, Guid("9B55C52D-C160-4C50-8F9F-59B5FA4C1C70"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFeatureClassWrite
        Sub WriteFeature(Feature As IFeature)
        Sub RemoveFeature(Feature As IFeature)
    End Interface
End Namespace
