' Stand-in for the vendor's feature builder's ends of a buffered segment.
Namespace ESRI.Production.Engine
    Public Enum pltsFBBufferEndType
        pltsFBBufferEndTypeNA = 0
        pltsFBBufferEndTypeSquare = 1
        pltsFBetRound = 2
        esriFBBEGeodesicPoint = 3
    End Enum
End Namespace
