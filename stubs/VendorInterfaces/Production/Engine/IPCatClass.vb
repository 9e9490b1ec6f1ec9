' Stand-in for the vendor product catalog's class (the parent of series).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("1D57DFEA-DBF2-4D30-978C-59A749CD1B67"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatClass
        ReadOnly Property PCatID As IPCatID
        ReadOnly Property Name As String
        ReadOnly Property RelatedSeries As IPCatSeriesCollection
    End Interface
End Namespace
