' Stand-in for the vendor's graphic table engine's dimensions scaled with the map.
Namespace ESRI.Production.Engine
    Public Enum gteScaleDimensions
        X = 1
        Y = 2
    End Enum
End Namespace
