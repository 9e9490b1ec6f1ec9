' Stand-in for the host's ISQLSyntax interface (geodatabase).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    ''' <summary>
    ''' Lacks the host's column-name parsing and qualifying.
    ''' </summary>
    <ComImport, Guid("7b18b193-7b56-4ee3-a7d8-9d80c491f912"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISQLSyntax
        Sub ParseTableName(FullName As String, <Out> ByRef dbName As String, <Out> ByRef ownerName As String, <Out> ByRef TableName As String)
        Function QualifyTableName(dbName As String, ownerName As String, TableName As String) As String
        Function GetSpecialCharacter(sqlSC As esriSQLSpecialCharacters) As String
        Function GetFunctionName(sqlFunc As esriSQLFunctionName) As String
        Function GetSqlFieldPrefix() As String
        Function GetSqlFieldSuffix() As String
    End Interface
End Namespace
