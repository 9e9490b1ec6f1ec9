' Stand-in for the vendor's framework's kinds of progress shown by its progress dialogs.
Namespace ESRI.Production.Engine
    Public Enum productionProgressorType
        ESRIProductionProgressorTypeStepProgressor = 0
        Batched = 1
    End Enum
End Namespace
