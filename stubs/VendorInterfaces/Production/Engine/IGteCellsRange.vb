' Stand-in for the vendor's graphic table engine's range of cells.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("D763BFF8-61FA-40C4-B749-60C44325D99C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGteCellsRange
        Property StartRowIndex As Integer
        Property StartColumnIndex As Integer
        Property RowsCount As Integer
        Property ColumnsCount As Integer
    End Interface
End Namespace
