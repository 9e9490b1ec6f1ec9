' Stand-in for the vendor's feature builder's sources of a significant point.
Namespace ESRI.Production.Engine
    Public Enum pltsFBSignificantPointSourceType
        pltsFBSPSourceTypeGenerated = 0
        esriFBSPSTRouteDensifyBuilder = 1
        esriFBSPSTEnRouteVOR = 2
    End Enum
End Namespace
