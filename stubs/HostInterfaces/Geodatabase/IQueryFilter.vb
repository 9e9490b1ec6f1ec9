' Stand-in for the host's IQueryFilter interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("AF1D22CC-DA6B-4212-8117-96704969922D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IQueryFilter
        Property WhereClause As String
        Property SubFields As String
        Property OutputSpatialReference(FieldName As String) As ISpatialReference
        Sub AddField(SubField As String)
    End Interface
End Namespace
