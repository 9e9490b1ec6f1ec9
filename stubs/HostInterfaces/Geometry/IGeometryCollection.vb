' Stand-in for the host's IGeometryCollection interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Unlike the host's IGeometryCollection, InsertGeometries and GeometriesChanged are not
    ''' declared.
    ''' </summary>
    <ComImport, Guid("afd061d7-e8b3-417e-b321-872f9c15ba9d"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGeometryCollection
        ReadOnly Property GeometryCount As Integer
        ReadOnly Property Geometry(Index As Integer) As IGeometry
        Sub AddGeometry(inGeometry As IGeometry, Optional ByRef before As Object = Nothing, Optional ByRef after As Object = Nothing)
        Sub AddGeometries(Count As Integer, ByRef newGeometries As IGeometry)
        Sub AddGeometryCollection(newGeometries As IGeometryCollection)
        Sub RemoveGeometries(Index As Integer, Count As Integer)
    End Interface
End Namespace
