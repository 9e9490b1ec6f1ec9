' Stand-in for the vendor's feature builder's value kinds of a parameter (several spellings of one kind share a value).
Namespace ESRI.Production.Engine
    Public Enum pltsFBValueType
        esriFBVTInvalid = 0
        pltsFBValueTypeDouble = 1
        esriFBVTDouble = 1
        pltsFBPositive = 2
        pltsFBNullable = 3
        pltsFBValueTypeBoolean = 4
        pltsFBValueTypePoint = 5
        esriFBVTPointProperties = 5
        pltsFBValueTypeArray = 5
    End Enum
End Namespace
