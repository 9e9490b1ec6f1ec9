' Stand-in for the vendor's graphic table engine's composite data content definition (a map and its fields).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("D36B6D01-EE0C-4E3B-B7D1-3F86A1FFBF3A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGteCompositeDataContentDefinition
        Inherits IGteDataContentDefinition
        Property Map As Global.ESRI.ArcGIS.Carto.IMap
        Property fields As IGteTableFields
        Property AutoSynchronize As Boolean
    End Interface
End Namespace
