' Stand-in for the vendor's IElementCatalogManager interface: the element catalog of the aeronautical production
' database, which chart elements show which feature values (for change detection).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Aeronautical.Engine.Utilities
    <ComImport, Guid("BC99A374-E545-4B15-A751-132D126B7F99"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IElementCatalogManager
        Sub AddEntry(ByVal strProductid As String, ByVal strGFID As String, ByVal strFieldName As String, ByVal strTableName As String, ByVal strElementName As String, ByVal eElementType As aeroCDElementType)
        ' Saves the entries added.
        Sub Store()
    End Interface
End Namespace
