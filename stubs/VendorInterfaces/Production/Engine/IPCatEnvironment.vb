' Stand-in for the vendor product catalog environment: the solutions, classes, series, products and instances (charts) of the product library.
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("16B3F306-C417-4841-B82D-73CD234574D1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatEnvironment
        ReadOnly Property Name As String
        ReadOnly Property Solutions As IPCatSolutionCollection
        Property FocusMapPCatInstance As IPCatInstance
        Function GetPCatEntryByPath(ByVal sPath As String) As IPCatEntry
        Function GetDescendants(ByVal eLevel As pcatEntryLevel, ByVal pEntry As IPCatEntry) As Object
        ReadOnly Property IsAdministrator As Boolean
        ReadOnly Property PCatEntryFileRelationshipManager As IPCatEntryFileRelationshipManager
        ReadOnly Property PCatPermissionManager As IPCatPermissionManager
        ReadOnly Property PCatClassVersionDatasetRelationshipManager As IPCatClassVersionDatasetRelationshipManager
    End Interface
End Namespace
