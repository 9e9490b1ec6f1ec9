' Stand-in for the vendor framework's manager of the CDR instances (the maintained charts) of a production database.
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("0DD6F25A-A80F-46BE-B9A3-353E0E353CA3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICDRInstanceManager
        Function GetAll() As ICDRInstanceCollection
    End Interface
End Namespace
