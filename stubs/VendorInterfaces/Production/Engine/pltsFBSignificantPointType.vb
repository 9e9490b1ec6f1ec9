' Stand-in for the vendor's feature builder's kinds of significant point.
Namespace ESRI.Production.Engine
    Public Enum pltsFBSignificantPointType
        pltsFBSPTypeOther = 0
        pltsFBSPTypeDesignatedPoint = 1
        esriFBSPTFlyOverPoint = 2
        esriPointIAF = 3
        esriPointFAF = 4
        esriPointEnd = 5
    End Enum
End Namespace
