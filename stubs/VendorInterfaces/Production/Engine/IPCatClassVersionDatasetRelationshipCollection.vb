' Stand-in for the vendor's product catalog's collection of class version-dataset relationships.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("F17D8899-6F8E-4962-A589-451D5B0907BD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatClassVersionDatasetRelationshipCollection
        ReadOnly Property Count As Integer
        Function Item(lIndex As Integer) As IPCatClassVersionDatasetRelationship
    End Interface
End Namespace
