' Stand-in for the host's ITableSort interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    ''' <summary>
    ''' Sorted results come only through Rows here; the host interface also gives the sorted IDs.
    ''' </summary>
    <ComImport, Guid("875E47C1-4E2F-4C4F-B73C-EDE55EDA17C8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITableSort
        Property Fields As String
        Property Ascending(Field As String) As Boolean
        Property CaseSensitive(Field As String) As Boolean
        Property Table As ITable
        Property SelectionSet As ISelectionSet
        Property QueryFilter As IQueryFilter
        ReadOnly Property Rows As ICursor
        Sub Sort(TrackCancel As ITrackCancel)
    End Interface
End Namespace
