' Stand-in for the host's IConstructCircularArc interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Unlike the host's IConstructCircularArc, ConstructTangentAndPoint is not declared.
    ''' </summary>
    <ComImport, Guid("544f8ce9-41bf-47ed-9d4d-131a18873765"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IConstructCircularArc
        Sub ConstructCircle(cp As IPoint, circleRadius As Double, isCCW As Boolean)
        Sub ConstructThreePoints(from As IPoint, middle As IPoint, toPoint As IPoint, useExistingTangents As Boolean)
        Sub ConstructEndPointsRadius(from As IPoint, toPoint As IPoint, isCCW As Boolean, arcRadius As Double, IsMinor As Boolean)
        Sub ConstructEndPointsAngle(from As IPoint, toPoint As IPoint, isCCW As Boolean, inAngle As Double)
    End Interface
End Namespace
