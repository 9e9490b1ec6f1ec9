' Stand-in for the vendor's feature builder's spatial library (geodesic computations on the ellipsoid).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("43E9CD99-4BA3-4433-AE42-FC65ACBFFDED"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFBSpatialLibrary
        ReadOnly Property Name As String
        ReadOnly Property [Type] As pltsFBSpatialLibraryType
        WriteOnly Property Environment As IFBEnvironment
        Function CanRun() As Boolean
        Function SupportsMethod(enumFBLibraryMethod As pltsFBSpatialLibraryMethods) As Boolean
        Function Forward(startPoint As IPoint, azimuth As Double, distance As Double, angleUnits As esriDirectionUnits, distanceUnits As pltsFBLinearUnits) As IPoint
        Sub Inverse(point1 As IPoint, point2 As IPoint, <Out> ByRef azimuth1to2 As Double, <Out> ByRef azimuth2to1 As Double, <Out> ByRef distance As Double, angleUnits As esriDirectionUnits, distanceUnits As pltsFBLinearUnits)
        Function CircleIntersection(point1 As IPoint, point2 As IPoint, radius1 As Double, radius2 As Double, distanceUnits As pltsFBLinearUnits) As IPointCollection
        Function PerpendicularFix(point1 As IPoint, point2 As IPoint, point3 As IPoint, allowExtension As Boolean) As IPoint
        Function AzimuthIntersection(ipPoint1 As IPoint, ipPoint2 As IPoint, dblAzimuth1to3 As Double, dblAzimuth2to3 As Double, dblInterval As Double, dblCutoff As Double, eArcType As pltsFBArcType, enumAngleUnits As esriDirectionUnits) As IPoint
        Function CircleAzimuthIntersect(ipPoint1 As IPoint, ipPoint2 As IPoint, dblAzimuth2to3 As Double, dblRadius As Double, dblInterval As Double, dblCutoff As Double, eArcType As pltsFBArcType, enumAngleUnits As esriDirectionUnits, enumDistanceUnits As pltsFBLinearUnits) As IPointCollection
        Function SegmentAzimuthIntersect(ipPoint1 As IPoint, ipPoint2 As IPoint, ipPoint3 As IPoint, dblAzimuth3to4 As Double, dblInterval As Double, dblCutoff As Double, eArcType As pltsFBArcType, enumAngleUnits As esriDirectionUnits, enumDistanceUnits As pltsFBLinearUnits, blnAllowExtension As Boolean) As IPoint
        Function SegmentDistance(ipPoint1 As IPoint, ipPoint2 As IPoint, dblDistance1to3 As Double, eArcType As pltsFBArcType, enumDistanceUnits As pltsFBLinearUnits, blnAllowExtension As Boolean) As IPoint
        Function SegmentIntersection(ipPoint1 As IPoint, ipPoint2 As IPoint, ipPoint3 As IPoint, ipPoint4 As IPoint, blnAllowExtension As Boolean, dblInterval As Double, dblCutoff As Double, eArcType As pltsFBArcType) As IPoint
        Function LatitudeOnLongitudeAtSegment(point1 As IPoint, point2 As IPoint, longitude As Double, angleUnits As esriDirectionUnits, allowExtension As Boolean) As Double
        Function LongitudeOnLatitudeAtSegment(point1 As IPoint, point2 As IPoint, latitude As Double, angleUnits As esriDirectionUnits, allowExtension As Boolean) As Double
        Function GetRhumbLineEndPoint(ipStartPoint As IPoint, dblAzimuth As Double, dblDistance As Double, enumAngularUnits As esriDirectionUnits, enumDistanceUnits As pltsFBLinearUnits) As IPoint
        Sub GetRhumbLineParameters(ipStartPoint As IPoint, ipEndPoint As IPoint, <Out> ByRef dblAzimuth As Double, <Out> ByRef dblDistance As Double, enumAngularUnits As esriDirectionUnits, enumDistanceUnits As pltsFBLinearUnits)
    End Interface
End Namespace
