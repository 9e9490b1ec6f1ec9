' Stand-in for the host's esriNonSimpleReasonEnum enumeration (geometry).

Namespace ESRI.ArcGIS.Geometry
    Public Enum esriNonSimpleReasonEnum
        esriNonSimpleOK = 0
        esriNonSimpleRingOrientation = 1
        esriNonSimpleSegmentOrientation = 2
        esriNonSimpleShortSegments = 3
        esriNonSimpleSelfIntersections = 4
        esriNonSimpleUnclosedRing = 5
        esriNonSimpleEmptyPart = 6
        esriNonSimpleMismatchedAttributes = 7
        esriNonSimpleDiscontinuousParts = 8
        esriNonSimpleEmptyZValues = 9
        esriNonSimpleDegenerateGeometry = 10
    End Enum
End Namespace
