' Stand-in for the vendor's graphic table engine's content elements of a cell.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("39597EAB-BACC-44C1-96EF-9E7FBC937370"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGteCellContentElements
        ReadOnly Property ElementsCount As Integer
        ReadOnly Property element(Index As Integer) As IGteCellContentElement
        Sub AddElement(ipElement As IGteCellContentElement)
        Sub DeleteAllElements()
    End Interface
End Namespace
