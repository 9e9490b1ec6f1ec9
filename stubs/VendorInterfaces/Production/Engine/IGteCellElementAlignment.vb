' Stand-in for the vendor's graphic table engine's alignment of a cell element.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("C9C554E8-2D7A-40B1-9792-78486D84A0FD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGteCellElementAlignment
        Property HorizontalAlignment As gteCEHorzAlignmentType
        Property VerticalAlignment As gteCEVertAlignmentType
    End Interface
End Namespace
