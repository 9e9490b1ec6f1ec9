' Stand-in for the vendor framework's production solution names.
Namespace ESRI.Production.Engine
    Public Enum productionSolutionName
        psnNautical = 0
    End Enum
End Namespace
