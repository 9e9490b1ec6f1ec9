' Stand-in for the vendor framework's list of processing errors (the results that could not be written).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("84D52A2D-B73B-4BC3-95BF-354B756CCB35"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPLTSProcessingErrorCollection
        ReadOnly Property Count As Integer
    End Interface
End Namespace
