' Stand-in for the host's IGeometryDefEdit interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("EA369350-8861-459D-884F-C761191D9D4E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGeometryDefEdit
        Inherits IGeometryDef
        Shadows Property GeometryType As esriGeometryType
        Shadows Property SpatialReference As ISpatialReference
        Shadows Property HasZ As Boolean
        Shadows Property HasM As Boolean
        Shadows Property GridCount As Integer
        Shadows Property AvgNumPoints As Integer
        WriteOnly Property GeometryType_2 As esriGeometryType
        WriteOnly Property SpatialReference_2 As ISpatialReference
        WriteOnly Property HasZ_2 As Boolean
        WriteOnly Property HasM_2 As Boolean
        WriteOnly Property GridCount_2 As Integer
        WriteOnly Property GridSize_2(Index As Integer) As Double
        WriteOnly Property AvgNumPoints_2 As Integer
    End Interface
End Namespace
