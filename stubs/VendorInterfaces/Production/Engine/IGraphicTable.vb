' Stand-in for the vendor's graphic table engine's graphic table (a table element on the page layout).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("F38B6996-721A-4BB4-951F-73EEC47D64AE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGraphicTable
        Inherits Global.ESRI.ArcGIS.Carto.IElement
        Property TableBuilder As IGteTableBuilder
        Property TableUpdater As IGteTableUpdater
        Sub Refresh()
    End Interface
End Namespace
