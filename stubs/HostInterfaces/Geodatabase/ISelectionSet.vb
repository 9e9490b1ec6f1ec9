' Stand-in for the host's ISelectionSet interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("D973C7C5-AB3C-48C8-86B7-47173B7F500E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISelectionSet
        ReadOnly Property Count As Integer
        ReadOnly Property IDs As IEnumIDs
        ReadOnly Property Target As ITable
        ReadOnly Property FullName As IName
        Sub Add(OID As Integer)
        Sub AddList(Count As Integer, ByRef OIDList As Integer)
        Sub RemoveList(Count As Integer, ByRef OIDList As Integer)
        Sub Combine(otherSet As ISelectionSet, setOp As esriSetOperation, <Out> ByRef resultSet As ISelectionSet)
        Sub Search(QueryFilter As IQueryFilter, Recycling As Boolean, <Out> ByRef Cursor As ICursor)
        Function [Select](QueryFilter As IQueryFilter, selType As esriSelectionType, selOption As esriSelectionOption, selectionContainer As IWorkspace) As ISelectionSet
        Sub Refresh()
        Sub MakePermanent()
    End Interface
End Namespace
