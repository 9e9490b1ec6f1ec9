' Stand-in for the host's esriSQLFunctionName enumeration (geodatabase).

Namespace ESRI.ArcGIS.Geodatabase
    Public Enum esriSQLFunctionName
        esriSQL_UPPER = 0
        esriSQL_LOWER = 1
    End Enum
End Namespace
