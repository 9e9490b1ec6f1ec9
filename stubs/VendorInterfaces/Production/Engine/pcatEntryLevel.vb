' Stand-in for the vendor product catalog's entry levels.
Namespace ESRI.Production.Engine
    Public Enum pcatEntryLevel
        pcatEntryLevelSolution = 0
        pcatEntryLevelClass = 1
        pcatEntryLevelSeries = 2
        pcatEntryLevelProduct = 3
        pcatEntryLevelInstance = 4
        pcatEntryLevelAOI = 5
    End Enum
End Namespace
