' Stand-in for the host's tagPOINT structure (display device point).

Namespace ESRI.ArcGIS.Display
    Public Structure tagPOINT
        Public x As Integer
        Public y As Integer
    End Structure
End Namespace
