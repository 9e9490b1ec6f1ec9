' Stand-in for the vendor's graphic table engine's generated table (the cells a builder made).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("7F5BA97E-7C5C-404D-8FB7-72BCF389B952"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGteGenericTable
    End Interface
End Namespace
