' Stand-in for the vendor's graphic table engine's units of a table dimension.
Namespace ESRI.Production.Engine
    Public Enum gteUnits
        XY = 0
        Centimeters = 1
    End Enum
End Namespace
