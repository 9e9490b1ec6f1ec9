' Stand-in for the host's IFeatureBuffer interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("CE15FDEE-5B74-47D6-91D2-EAE8D61A2131"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFeatureBuffer
        Inherits IRowBuffer
        Property Shape As IGeometry
    End Interface
End Namespace
