' Stand-in for the vendor's product catalog's manager of the files related to catalog entries.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("5976CFD3-39F0-42B5-83A2-23F49C00E1D5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatEntryFileRelationshipManager
        Function CreateEntryFileRelationship(ipEntry As IPCatEntry, ipFile As ICKBFile) As IPCatEntryFileRelationship
        Sub DeleteEntryFileRelationship(ipRelationship As IPCatEntryFileRelationship)
        Function GetRelationshipsByEntry(ipEntry As IPCatEntry) As IPCatEntryFileRelationshipCollection
        Function GetRelationshipsByCKBFile(ipFile As ICKBFile) As IPCatEntryFileRelationshipCollection
    End Interface
End Namespace
