' Stand-in for the vendor's product catalog's relationship of a class version and a dataset.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("F43B7F44-DFF5-423F-B592-E3BF2FA6027C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatClassVersionDatasetRelationship
        ReadOnly Property ClassVersion As IPCatClassVersion
        ReadOnly Property Dataset As Object
        ReadOnly Property CKBDataset As Object
    End Interface
End Namespace
