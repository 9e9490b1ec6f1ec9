' Stand-in for the host's IField interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("082E3844-52AA-4499-93D1-E32EB0AC9049"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IField
        ReadOnly Property Name As String
        ReadOnly Property AliasName As String
        ReadOnly Property Type As esriFieldType
        ReadOnly Property Length As Integer
        ReadOnly Property Precision As Integer
        ReadOnly Property Scale As Integer
        ReadOnly Property IsNullable As Boolean
        ReadOnly Property Required As Boolean
        ReadOnly Property Editable As Boolean
        ReadOnly Property DomainFixed As Boolean
        ReadOnly Property Domain As IDomain
        ReadOnly Property DefaultValue As Object
        ReadOnly Property GeometryDef As IGeometryDef
        ReadOnly Property VarType As Integer
        Function CheckValue(Value As Object) As Boolean
    End Interface
End Namespace
