' Stand-in for the vendor's feature builder's kinds of spatial library.
Namespace ESRI.Production.Engine
    Public Enum pltsFBSpatialLibraryType
        pltsFBPrimaryLibrary = 0
    End Enum
End Namespace
