' Stand-in for the vendor's feature builder's geometry kinds.
Namespace ESRI.Production.Engine
    Public Enum pltsFBGeometryType
        pltsFBGeometryTypePoint = 1
        esriFBGTPolyline = 3
        pltsFBGeometryTypePolygon = 4
        esriFBGTPolycurve = 5
    End Enum
End Namespace
