' Stand-in for the vendor's feature builder's measurement kinds of a parameter (several spellings of one kind share a value).
Namespace ESRI.Production.Engine
    Public Enum pltsFBMeasurementType
        pltsFBMeasurementTypeNA = 0
        pltsFBMeasurementTypeNotApplicable = 0
        esriFBMTNone = 0
        esriFBMTNoMeasurement = 0
        pltsFBMtNone = 0
        pltsFBMeasurementTypePoint = 1
        pltsFBMtPoint = 1
        pltsFBMeasurementTypeDistance = 2
        pltsFBMeasurementTypeLinear = 2
        esriFBMTDistance = 2
        pltsFBMtDistance = 2
        pltsFBMeasurementTypeAngle = 3
        pltsFBMeasurementTypeAngular = 3
        esriFBMTAzimuth = 3
        pltsFBMtAzimuth = 3
        pltsFBMeasurementTypeOther = 4
    End Enum
End Namespace
