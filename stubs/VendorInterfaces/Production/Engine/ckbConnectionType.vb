' Stand-in for the vendor's product library's kinds of stored connection.
Namespace ESRI.Production.Engine
    Public Enum ckbConnectionType
        ckbFileGeodatabase = 0
    End Enum
End Namespace
