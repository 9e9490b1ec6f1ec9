' Stand-in for the vendor's graphic table engine's table builder (makes the table's cells).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("2DA3B4EC-8A7B-4EFC-AE12-0E2888C20508"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGteTableBuilder
    End Interface
End Namespace
