' Stand-in for the host's esriFeatureType enumeration (geodatabase).

Namespace ESRI.ArcGIS.Geodatabase
    Public Enum esriFeatureType
        esriFTSimple = 1
        esriFTSimpleJunction = 7
        esriFTSimpleEdge = 8
        esriFTComplexJunction = 9
        esriFTComplexEdge = 10
        esriFTAnnotation = 11
        esriFTCoverageAnnotation = 12
        esriFTDimension = 13
        esriFTRasterCatalogItem = 14
    End Enum
End Namespace
