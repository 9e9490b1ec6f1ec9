' Stand-in for the host's ITopologicalOperator interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Lacks ArcObjects' Clip, ClipDis, QueryClipped and QueryClippedDense methods.
    ''' </summary>
    <ComImport, Guid("728a8e4b-eb30-4198-b3bf-6b9a26844d1e"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITopologicalOperator
        ReadOnly Property IsKnownSimple As Boolean
        ReadOnly Property IsSimple As Boolean
        Sub Simplify()
        Function ConvexHull() As IGeometry
        ReadOnly Property Boundary As IGeometry
        Function Buffer(distance As Double) As IGeometry
        Sub ConstructUnion(geometries As IEnumGeometry)
        Function Union(other As IGeometry) As IGeometry
        Function Intersect(other As IGeometry, resultDimension As esriGeometryDimension) As IGeometry
        Function Difference(other As IGeometry) As IGeometry
        Function SymmetricDifference(other As IGeometry) As IGeometry
        Sub Cut(cutter As IPolyline, <Out> ByRef leftGeom As IGeometry, <Out> ByRef rightGeom As IGeometry)
    End Interface
End Namespace
