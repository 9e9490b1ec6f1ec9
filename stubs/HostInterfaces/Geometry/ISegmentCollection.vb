' Stand-in for the host's ISegmentCollection interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Lacks ArcObjects members such as InsertSegmentCollection, ReplaceSegments and
    ''' SegmentsChanged.
    ''' </summary>
    <ComImport, Guid("a3767f27-e282-436e-b62b-9126940a8c1e"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISegmentCollection
        ReadOnly Property SegmentCount As Integer
        ReadOnly Property Segment(i As Integer) As ISegment
        Sub AddSegment(inSegment As ISegment, Optional ByRef before As Object = Nothing, Optional ByRef after As Object = Nothing)
        Sub RemoveSegments(Index As Integer, Count As Integer, closeGap As Boolean)
        Sub AddSegmentCollection(segments As ISegmentCollection)
        Sub SetSegmentCollection(newSegments As ISegmentCollection)
        Sub ReplaceSegmentCollection(Index As Integer, goingAway As Integer, newSegments As ISegmentCollection)
        Sub SetCircle(cp As IPoint, circleRadius As Double)
        Sub SetRectangle(inEnvelope As IEnvelope)
        ReadOnly Property EnumSegments As IEnumSegment
    End Interface
End Namespace
