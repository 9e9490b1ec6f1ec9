' Stand-in for the vendor framework's product library tree levels (as the property pages compare an entry's level).
Namespace ESRI.Production.Desktop
    Public Enum PCatEntryLevel
        pcatEntryLevelProduction = 3
    End Enum
End Namespace
