' Stand-in for the vendor's feature builder's linear units (several spellings of one unit share a value).
Namespace ESRI.Production.Engine
    Public Enum pltsFBLinearUnits
        pltsFBLUNA = 0
        pltsFBLinearUnitsMeters = 1
        esriFBLUMeters = 1
        pltsFBLuMeters = 1
        pltsMeter = 1
        pltsFBLinearUnitsNauticalMiles = 2
        esriFBLUNauticalMiles = 2
        pltsFBLUNM = 2
        esriFBLUDegrees = 3
    End Enum
End Namespace
