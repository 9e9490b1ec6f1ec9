' Stand-in for the vendor product catalog's class (the parent of series).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("1D57DFEA-DBF2-4D30-978C-59A749CD1B67"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatClass
        Inherits IPCatEntry
        Shadows ReadOnly Property PCatID As IPCatID
        Shadows ReadOnly Property Name As String
        ReadOnly Property RelatedSeries As IPCatSeriesCollection
        ReadOnly Property DefaultClassVersion As IPCatClassVersion
        ReadOnly Property DefaultDataModelVersion As ICKBModelVersion
    End Interface
End Namespace
