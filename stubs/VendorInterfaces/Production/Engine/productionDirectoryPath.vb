' Stand-in for the vendor framework's productionDirectoryPath enum (the production install folders), with every spelling the code uses.
Namespace ESRI.Production.Engine
    Public Enum productionDirectoryPath
        AppsDir
        DATAEXCHANGE_LOGS
        Help
        HelpDir
        Log
        PRODUCTION_DATA
        PRODUCTION_ROOT
        ProductionDir
        ProductionUserDocDirectoryInDocuments
        SOLUTION_CONFIG
        Scripts
        Solution
        actions
        directoryRoot
        enumEngineRoot
        esriProductionProductInstallDir
        pmDirectory
        primaryConfiguration
        productionAeronauticalData
        productionDirectoryLog
        productionLogs
        productionPath
        productionProductBaseDirectoryPath
        productionStyleDirectoryPath
        userPreferences
    End Enum
End Namespace
