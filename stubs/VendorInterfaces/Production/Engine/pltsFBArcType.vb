' Stand-in for the vendor's feature builder's kinds of arc between two points.
Namespace ESRI.Production.Engine
    Public Enum pltsFBArcType
        pltsDEFAULT = 0
        pltsFBAtGeodesic = 1
    End Enum
End Namespace
