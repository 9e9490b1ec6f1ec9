' Stand-in for the host's IPropertySet interface (system library).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("7C517F71-4401-4005-B89F-3E21F35E2078"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPropertySet
        ReadOnly Property Count As Integer
        Function GetProperty(Name As String) As Object
        Sub SetProperty(Name As String, Value As Object)
        Sub GetAllProperties(<Out> ByRef names As Object, <Out> ByRef values As Object)
        Sub GetProperties(names As Object, <Out> ByRef values As Object)
        Sub SetProperties(names As Object, values As Object)
        Sub RemoveProperty(Name As String)
        Function IsEqual(PropertySet As IPropertySet) As Boolean
    End Interface
End Namespace
