' Stand-in for the host's IDataStatistics interface (geodatabase): statistics of one field over the rows of a cursor.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("473C3F52-C2FF-423A-B8BE-A65B4BBFB2B2"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IDataStatistics
        Property Field As String
        Property Cursor As ICursor
        ReadOnly Property Statistics As IStatisticsResults
    End Interface
End Namespace
