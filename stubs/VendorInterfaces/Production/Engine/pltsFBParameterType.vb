' Stand-in for the vendor's feature builder's parameter kinds (several spellings of one kind share a value).
Namespace ESRI.Production.Engine
    Public Enum pltsFBParameterType
        pltsFBParameterTypeNA = 0
        pltsFBParameterTypeUserInput = 1
        esriFBPTPoint = 1
        pltsFBPtRequired = 1
        pltsFBPtOptional = 2
        pltsFBParameterTypeMagVar = 3
        esriFBPTEnvironment = 3
        pltsFBParameterTypeOutput = 4
    End Enum
End Namespace
