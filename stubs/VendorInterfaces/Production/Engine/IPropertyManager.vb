' Stand-in for the vendor framework's IPropertyManager interface (named user properties grouped by project).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("BC250680-8B41-4578-BA04-82BE316E7C02"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPropertyManager
        Function DoesPropertyExist(ByVal sProject As String, ByVal sProperty As String) As Boolean
        Sub DeleteProperty(ByVal sProject As String, ByVal sProperty As String)
        Function GetStringProperty(ByVal sProject As String, ByVal sProperty As String) As String
        Sub SetStringProperty(ByVal sProject As String, ByVal sProperty As String, ByVal sValue As String)
        Function GetBooleanProperty(ByVal sProject As String, ByVal sProperty As String) As Boolean
        Sub SetBooleanProperty(ByVal sProject As String, ByVal sProperty As String, ByVal bValue As Boolean)
        Function GetLongProperty(ByVal sProject As String, ByVal sProperty As String) As Integer
        Sub SetLongProperty(ByVal sProject As String, ByVal sProperty As String, ByVal lValue As Integer)
        Function GetDoubleProperty(ByVal sProject As String, ByVal sProperty As String) As Double
        Sub SetDoubleProperty(ByVal sProject As String, ByVal sProperty As String, ByVal dValue As Double)
        Function GetBlobProperty(ByVal sProject As String, ByVal sProperty As String) As Global.ESRI.ArcGIS.esriSystem.IPersist
        Sub SetBlobProperty(ByVal sProject As String, ByVal sProperty As String, ByVal pValue As Object)
    End Interface
End Namespace
