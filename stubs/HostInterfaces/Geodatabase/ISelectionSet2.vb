' Stand-in for the host's ISelectionSet2 interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("F2063286-E338-4693-A222-0D895B2F3173"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISelectionSet2
        Inherits ISelectionSet
        Sub Update(QueryFilter As IQueryFilter, Recycling As Boolean, <Out> ByRef Cursor As ICursor)
    End Interface
End Namespace
