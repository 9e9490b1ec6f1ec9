' Stand-in for the host's IGxObjectFilter interface (catalog).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.Catalog
    <ComImport, Guid("A3AB454A-DA8D-4890-A179-1FCBE8885E66"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGxObjectFilter
        ReadOnly Property Name As String
        ReadOnly Property Description As String
        Function CanChooseObject([object] As IGxObject, ByRef result As esriDoubleClickResult) As Boolean
        Function CanDisplayObject([object] As IGxObject) As Boolean
        Function CanSaveObject(Location As IGxObject, newObjectName As String, ByRef objectAlreadyExists As Boolean) As Boolean
    End Interface
End Namespace
