' Stand-in for the vendor framework's tagCDBVersionData structure (a data model version number).
Namespace ESRI.Production.Engine
    Public Structure tagCDBVersionData
        Public Major As UInteger
        Public Minor As UInteger
        Public Edition As UInteger
        Public Revision As UInteger
    End Structure
End Namespace
