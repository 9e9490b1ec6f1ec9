' Stand-in for the host's IPointCollection interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Unlike the host's IPointCollection, UpdatePoint, InsertPoints and ReplacePoints are not
    ''' declared.
    ''' </summary>
    <ComImport, Guid("c8478ab7-392d-4c0a-9a2c-96a7e1230851"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPointCollection
        ReadOnly Property PointCount As Integer
        ReadOnly Property Point(i As Integer) As IPoint
        Sub QueryPoint(Index As Integer, outPoint As IPoint)
        Sub AddPoint(inPoint As IPoint, Optional ByRef before As Object = Nothing, Optional ByRef after As Object = Nothing)
        Sub AddPoints(Count As Integer, ByRef newPoints As IPoint)
        Sub RemovePoints(Index As Integer, Count As Integer)
        Sub AddPointCollection(newPoints As IPointCollection)
        ReadOnly Property EnumVertices As IEnumVertex
    End Interface
End Namespace
