' Stand-in for the host's IGxDataset interface (catalog).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.Catalog
    ''' <summary>
    ''' Unlike ArcObjects, lacks DatasetName.
    ''' </summary>
    <ComImport, Guid("3122EDB7-94A1-478E-91D4-BF78A6FD2E4F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGxDataset
        ReadOnly Property Dataset As IDataset
        ReadOnly Property Type As esriDatasetType
    End Interface
End Namespace
