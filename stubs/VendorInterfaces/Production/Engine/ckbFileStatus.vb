' Stand-in for the vendor's product library's states of a stored file (several spellings share a value).
Namespace ESRI.Production.Engine
    Public Enum ckbFileStatus
        ckbFileCheckedIn = 0
        ckbCheckedIn = 0
        ESRIProductionCKBFileCheckedIn = 0
        ESRIProductionCKBFileCheckedOut = 1
    End Enum
End Namespace
