' Stand-in for the vendor's feature builder's magnetic variation years.
Namespace ESRI.Production.Engine
    Public Enum pltsFBMagVarYear
        pltsFBMagVarYearCurrent = 0
        esriFBMVYearCurrent = 0
        pltsFBMVYearCustom = 1
        pltsFBMagVarYear2015 = 2015
    End Enum
End Namespace
