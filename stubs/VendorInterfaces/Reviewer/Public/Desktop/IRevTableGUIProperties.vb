' Stand-in for the reviewer library's display properties of the reviewer table.
Imports System.Runtime.InteropServices

Namespace ESRI.Reviewer.Public.Desktop
    <ComImport, Guid("0A70EAAC-D49E-49B6-B06B-4D32DF4B18D5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRevTableGUIProperties
        Property DefinitionQuery As String
        Property TableGUIProperties As Global.ESRI.ArcGIS.esriSystem.IPropertySet
    End Interface
End Namespace
