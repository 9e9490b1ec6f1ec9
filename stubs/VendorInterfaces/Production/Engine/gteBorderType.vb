' Stand-in for the vendor's graphic table engine's borders of a cell (flags; several spellings share a value).
Namespace ESRI.Production.Engine
    Public Enum gteBorderType
        Left = 1
        gteBorderLeft = 1
        Top = 2
        gteBorderTop = 2
        gteBorderTopBorder = 2
        Right = 4
        gteBTRight = 4
        gteBorderRight = 4
        gteBorderRightBorder = 4
        Bottom = 8
        gteBorderBottom = 8
        gteBorderTRB = 6
        gteBorderBRB = 12
        Outline = 15
    End Enum
End Namespace
