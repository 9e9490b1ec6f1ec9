' Stand-in for the vendor's graphic table engine's table updater that generates a table's data, table and builder.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("FFA21E26-E02E-41E9-9BB6-0B771E18FFCE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGteTableUpdaterGenerate
        Sub UpdateDataDefinition(ipDcd As IGteDataContentDefinition)
        Sub UpdateGeneratedTable(ipTable As IGteGenericTable)
        Sub UpdateTableBuilder(ipBuilder As IGteTableBuilder)
    End Interface
End Namespace
