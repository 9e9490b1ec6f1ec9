' Stand-in for the vendor's feature builder's edit states of a feature dataset.
Namespace ESRI.Production.Engine
    Public Enum pltsFBFeatureDatasetState
        pltsFBFeatureDatasetNotEditable = 0
        pltsFBFeatureDatasetEditable = 1
    End Enum
End Namespace
