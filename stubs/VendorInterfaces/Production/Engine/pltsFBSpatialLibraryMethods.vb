' Stand-in for the vendor's feature builder's spatial library methods (several spellings of one method share a value).
Namespace ESRI.Production.Engine
    Public Enum pltsFBSpatialLibraryMethods
        pltsRunForward = 0
        esriFBSLMForward = 0
        pltsFBSpatialLibraryMethodsForward = 0
        pltsFBSpatialLibraryMethodsForwardAzimuthAndDistance = 0
        pltsRunInverse = 1
        esriFBSLMInverse = 1
        pltsFBSpatialLibraryMethodsInverse = 1
        pltsFBSpatialLibraryMethodsInverseAzimuthAndDistance = 1
        pltsRunAzimuthIntersection = 2
        pltsRunCircleAzimuthIntersect = 3
        pltsRunCircleIntersection = 4
        pltsRunPerpendicularFix = 5
        pltsRunSegmentAzimuthIntersect = 6
        pltsRunSegmentDistance = 7
        pltsRunSegmentIntersection = 8
        pltsRunLatitudeOnLongitudeAtSegment = 9
        pltsRunLongitudeOnLatitudeAtSegment = 10
        pltsFBSplSingleGeodesicCircle = 11
        pltsFBsmGeodesicCircle = 11
        pltsFBSplMultiGeodesicCircle = 12
        pltsFBSplMultiGeodesicSegment = 13
        pltsFBsmFindCrossingPairing = 14
    End Enum
End Namespace
