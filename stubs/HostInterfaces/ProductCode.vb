' Stand-in for the host's ProductCode enumeration (runtime binding: the installed product a program binds to).
Namespace ESRI.ArcGIS
    Public Enum ProductCode
        Engine = 1
        Desktop = 2
        Server = 3
    End Enum
End Namespace
