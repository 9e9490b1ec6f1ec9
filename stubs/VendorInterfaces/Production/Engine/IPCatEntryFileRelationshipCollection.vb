' Stand-in for the vendor's product catalog's collection of entry-file relationships.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("D673DCE0-7FD9-439F-82A1-9FF509AD7C3B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatEntryFileRelationshipCollection
        ReadOnly Property Count As Integer
        Function Item(lIndex As Integer) As IPCatEntryFileRelationship
    End Interface
End Namespace
