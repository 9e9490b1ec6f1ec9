' Stand-in for the vendor framework's ITableCache interface (the rows of one table held in memory, changed and committed).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("02E6E11B-DDF6-4DDF-B775-04BC54C82D93"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITableCache
        Function FindRowByKey(ByVal sFieldName As String, ByVal vKey As Object) As IRowBuffer
        Sub DeleteRow(ByVal ipRow As IRowBuffer)
        Sub CommitRowChanges(ByVal bUseStoreAndDelete As Boolean, ByVal ipTrackCancel As ITrackCancel)
    End Interface
End Namespace
