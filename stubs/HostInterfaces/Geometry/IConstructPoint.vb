' Stand-in for the host's IConstructPoint interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Unlike the host's IConstructPoint, ConstructAngleIntersection and ConstructParallel are not
    ''' declared here.
    ''' </summary>
    <ComImport, Guid("644babf0-5e2d-4d56-aa78-81d9aac8d334"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IConstructPoint
        Sub ConstructAlong(curve As ICurve, extension As esriSegmentExtension, distance As Double, asRatio As Boolean)
        Sub ConstructOffset(curve As ICurve, extension As esriSegmentExtension, distance As Double, asRatio As Boolean, Offset As Double)
        Sub ConstructAngleDistance(p As IPoint, inAngle As Double, distance As Double)
        Sub ConstructAngleBisector(from As IPoint, through As IPoint, toPoint As IPoint, distance As Double, inLeftSide As Boolean)
        Sub ConstructPerpendicular(Base As ICurve, extension As esriSegmentExtension, p As IPoint, distance As Double, bUseConstructionPointAsFrom As Boolean)
        Sub ConstructDeflectionIntersection(BaseLine As ILine, startAngle As Double, endAngle As Double, OnRightSide As Boolean)
    End Interface
End Namespace
