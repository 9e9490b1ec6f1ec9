' Stand-in for the host's tagRECT structure (display device rectangle).

Namespace ESRI.ArcGIS.Display
    Public Structure tagRECT
        Public left As Integer
        Public top As Integer
        Public right As Integer
        Public bottom As Integer
    End Structure
End Namespace
