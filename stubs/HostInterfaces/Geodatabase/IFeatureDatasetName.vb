' Stand-in for the host's IFeatureDatasetName interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("523AF899-16CF-4178-9D60-3C4C0F5A0423"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFeatureDatasetName
        ReadOnly Property FeatureClassNames As IEnumDatasetName
    End Interface
End Namespace
