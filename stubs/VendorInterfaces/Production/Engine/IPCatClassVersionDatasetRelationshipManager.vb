' Stand-in for the vendor's product catalog's manager of the datasets related to class versions.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("69CA6D9C-09AE-4496-B112-2607311177A1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatClassVersionDatasetRelationshipManager
        Function CreateClassVersionDatasetRelationship(ipClassVersion As IPCatClassVersion, pDataset As Object) As IPCatClassVersionDatasetRelationship
        Function GetRelationshipsByClassVersion(ipClassVersion As IPCatClassVersion) As IPCatClassVersionDatasetRelationshipCollection
    End Interface
End Namespace
