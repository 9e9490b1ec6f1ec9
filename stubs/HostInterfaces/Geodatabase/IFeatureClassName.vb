' Stand-in for the host's IFeatureClassName interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("6075ADD2-CDED-4D09-9B5A-84C0D97ECC12"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFeatureClassName
        Property FeatureType As esriFeatureType
        Property ShapeType As esriGeometryType
        Property ShapeFieldName As String
        Property FeatureDatasetName As IDatasetName
    End Interface
End Namespace
