' Stand-in for the host's esriConnectionDBMS enumeration (geodatabase).

Namespace ESRI.ArcGIS.Geodatabase
    Public Enum esriConnectionDBMS
        esriDBMS_Unknown = 0
        esriDBMS_Oracle = 1
        esriDBMS_Informix = 2
        esriDBMS_SQLServer = 3
        esriDBMS_DB2 = 4
        esriDBMS_PostgreSQL = 5
    End Enum
End Namespace
