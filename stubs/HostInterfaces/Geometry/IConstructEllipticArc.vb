' Stand-in for the host's IConstructEllipticArc interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("959dd315-c827-436a-8a85-cc9c45ce3d65"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IConstructEllipticArc
        Sub ConstructEnvelope(ellipseEnvelope As IEnvelope)
        Sub ConstructTwoPointsEnvelope(fromPoint As IPoint, toPoint As IPoint, suggestedEnvelope As IEnvelope, arcOrientation As esriArcOrientation)
        Sub ConstructUpToFivePoints(fromPoint As IPoint, toPoint As IPoint, thruPoint1 As IPoint, thruPoint2 As IPoint, thruPoint3 As IPoint)
    End Interface
End Namespace
