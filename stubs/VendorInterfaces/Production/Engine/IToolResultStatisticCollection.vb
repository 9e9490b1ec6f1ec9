' Stand-in for the vendor framework's IToolResultStatisticCollection interface (the results of a tool run).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("949C6914-2982-4497-AC73-6652CDC3C7AF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IToolResultStatisticCollection
        ReadOnly Property Count As Integer
        Function GetItem(ByVal Index As Integer) As IToolResultStatistic
        Sub SetItem(ByVal Index As Integer, ByVal ipStatistic As IToolResultStatistic)
        Sub Add(ByVal ipStatistic As IToolResultStatistic)
        Function GetIndex(ByVal sGroupKeyword As String, ByVal sLayerName As String) As Integer
    End Interface
End Namespace
