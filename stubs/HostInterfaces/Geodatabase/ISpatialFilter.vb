' Stand-in for the host's ISpatialFilter interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    ''' <summary>
    ''' No GeometryEx here, unlike the host interface.
    ''' </summary>
    <ComImport, Guid("D5C3355B-9173-42AB-B5E1-1BAD89A32F5C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISpatialFilter
        Inherits IQueryFilter
        Property Geometry As IGeometry
        Property GeometryField As String
        Property SpatialRel As esriSpatialRelEnum
        Property SpatialRelDescription As String
        Property SearchOrder As esriSearchOrder
    End Interface
End Namespace
