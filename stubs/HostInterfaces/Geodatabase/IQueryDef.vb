' Stand-in for the host's IQueryDef interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("D62AA1F9-A049-4FD1-8E42-D7DBE9D2697D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IQueryDef
        Property Tables As String
        Property SubFields As String
        Property WhereClause As String
        Function Evaluate() As ICursor
    End Interface
End Namespace
