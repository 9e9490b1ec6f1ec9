' Stand-in for the vendor's graphic table engine's table format (a kind of table the user can insert).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("77241284-4EAE-4332-A7CB-8BA6D01FFBE7"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGteTableFormat
        ReadOnly Property Name As String
        ReadOnly Property Description As String
        ReadOnly Property HasDialog As Boolean
        ReadOnly Property Picture As Integer
        ReadOnly Property RequiresDataSources As Boolean
        Function CreateTable() As IGraphicTable
        Function DoModalCreate(parent As Integer) As IGraphicTable
    End Interface
End Namespace
