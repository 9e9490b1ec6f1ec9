' Stand-in for the vendor's graphic table engine's standard property pages of a table.
Namespace ESRI.Production.Engine
    Public Enum gtePropertyPage
        gteNone = 0
        gtepropPageScaleBar = 1
    End Enum
End Namespace
