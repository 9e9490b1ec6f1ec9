' Stand-in for the vendor's graphic table engine's vertical alignments of a cell element (several spellings share a value).
Namespace ESRI.Production.Engine
    Public Enum gteCEVertAlignmentType
        Top = 0
        gteCEVAlignmentTop = 0
        gteCEVertAbove = 0
        Center = 1
        gteCEVACenter = 1
        gteCEVAlignMiddle = 1
        gteCEVAlignmentMiddle = 1
        gteCEVertCenter = 1
        Bottom = 2
        gteCEVAlignmentBottom = 2
        gteCEVertBelow = 2
    End Enum
End Namespace
