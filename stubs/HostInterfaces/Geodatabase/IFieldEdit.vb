' Stand-in for the host's IFieldEdit interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("8EFE28CD-EDCE-4358-B05A-8EEAD1A658D3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFieldEdit
        Inherits IField
        Shadows Property Name As String
        Shadows Property AliasName As String
        Shadows Property Type As esriFieldType
        Shadows Property Length As Integer
        Shadows Property Precision As Integer
        Shadows Property Scale As Integer
        Shadows Property IsNullable As Boolean
        Shadows Property Required As Boolean
        Shadows Property Editable As Boolean
        Shadows Property DomainFixed As Boolean
        Shadows Property Domain As IDomain
        Shadows Property DefaultValue As Object
        Shadows Property GeometryDef As IGeometryDef
        WriteOnly Property Name_2 As String
        WriteOnly Property AliasName_2 As String
        WriteOnly Property Type_2 As esriFieldType
        WriteOnly Property Length_2 As Integer
        WriteOnly Property Precision_2 As Integer
        WriteOnly Property Scale_2 As Integer
        WriteOnly Property IsNullable_2 As Boolean
        WriteOnly Property Required_2 As Boolean
        WriteOnly Property Editable_2 As Boolean
        WriteOnly Property DomainFixed_2 As Boolean
        WriteOnly Property Domain_2 As IDomain
        WriteOnly Property DefaultValue_2 As Object
        WriteOnly Property GeometryDef_2 As IGeometryDef
    End Interface
End Namespace
