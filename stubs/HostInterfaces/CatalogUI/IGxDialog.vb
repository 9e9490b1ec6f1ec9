' Stand-in for the host's IGxDialog interface (catalog UI).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Catalog

Namespace ESRI.ArcGIS.CatalogUI
    <ComImport, Guid("47D109E7-B4A6-42FB-96D4-1B485641C174"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGxDialog
        Property Title As String
        Property Name As String
        Property ButtonCaption As String
        Property AllowMultiSelect As Boolean
        Property RememberLocation As Boolean
        Property ObjectFilter As IGxObjectFilter
        Property StartingLocation As Object
        ReadOnly Property FinalLocation As IGxObject
        ReadOnly Property ReplacingObject As Boolean
        Function DoModalOpen(parentWindow As Integer, <Out> ByRef Selection As IEnumGxObject) As Boolean
        Function DoModalSave(parentWindow As Integer) As Boolean
    End Interface
End Namespace
