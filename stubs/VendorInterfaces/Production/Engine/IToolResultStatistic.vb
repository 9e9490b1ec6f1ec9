' Stand-in for the vendor framework's IToolResultStatistic interface (the result of a tool on one layer of one chart: counts and errors).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("4A0668D4-054E-4943-A348-1CF3533A7C1F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IToolResultStatistic
        Property LayerName As String
        Property GroupKeyword As String
        Property PropertySet As Global.ESRI.ArcGIS.esriSystem.IPropertySet
        ReadOnly Property ErrorCount As Integer
        Function GetError(ByVal Index As Integer) As String
        Sub AddError(ByVal sError As String)
    End Interface
End Namespace
