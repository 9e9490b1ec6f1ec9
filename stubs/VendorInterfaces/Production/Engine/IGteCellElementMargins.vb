' Stand-in for the vendor's graphic table engine's margins (points) of a cell element.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("E3C925EF-5B90-4306-B741-CA3B6CD2D1DB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGteCellElementMargins
        Property Left As Double
        Property Top As Double
        Property Right As Double
        Property Bottom As Double
    End Interface
End Namespace
