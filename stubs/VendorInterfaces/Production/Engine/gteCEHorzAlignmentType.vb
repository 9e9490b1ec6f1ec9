' Stand-in for the vendor's graphic table engine's horizontal alignments of a cell element (several spellings share a value).
Namespace ESRI.Production.Engine
    Public Enum gteCEHorzAlignmentType
        Left = 0
        gteCEHALeft = 0
        gteCEHAlignLeft = 0
        gteCEHAlignmentLeft = 0
        gteCEHorzLeft = 0
        Center = 1
        gteCEHACenter = 1
        gteCEHAlignCenter = 1
        gteCEHAlignmentCenter = 1
        gteCEHorzCenter = 1
        Right = 2
        gteCEHARight = 2
        gteCEHAlignRight = 2
        gteCEHAlignmentRight = 2
        gteCEHorzRight = 2
    End Enum
End Namespace
