' Stand-in for the host's IGeometryDef interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("B459D5A9-81C0-45BC-A8F7-94D675728675"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGeometryDef
        ReadOnly Property GeometryType As esriGeometryType
        ReadOnly Property SpatialReference As ISpatialReference
        ReadOnly Property HasZ As Boolean
        ReadOnly Property HasM As Boolean
        ReadOnly Property GridCount As Integer
        ReadOnly Property GridSize(Index As Integer) As Double
        ReadOnly Property AvgNumPoints As Integer
    End Interface
End Namespace
