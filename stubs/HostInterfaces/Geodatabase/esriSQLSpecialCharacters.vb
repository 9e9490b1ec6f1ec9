' Stand-in for the host's esriSQLSpecialCharacters enumeration (geodatabase).

Namespace ESRI.ArcGIS.Geodatabase
    Public Enum esriSQLSpecialCharacters
        esriSQL_WildcardManyMatch = 0
        esriSQL_WildcardSingleMatch = 1
        esriSQL_DelimitedIdentifierPrefix = 2
        esriSQL_DelimitedIdentifierSuffix = 3
        esriSQL_EscapeKeyPrefix = 4
        esriSQL_EscapeKeySuffix = 5
    End Enum
End Namespace
