' Stand-in for the host's IRelationalOperator interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Lacks the Relation method that ArcObjects IRelationalOperator declares.
    ''' </summary>
    <ComImport, Guid("98b85bbd-8b0e-489a-bb05-20e71346f28c"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRelationalOperator
        Function Contains(other As IGeometry) As Boolean
        Function Crosses(other As IGeometry) As Boolean
        Function Disjoint(other As IGeometry) As Boolean
        Function Equals(other As IGeometry) As Boolean
        Function Overlaps(other As IGeometry) As Boolean
        Function Touches(other As IGeometry) As Boolean
        Function Within(other As IGeometry) As Boolean
    End Interface
End Namespace
