' Stand-in for the host's IFeatureDataset interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("CB67C102-1668-4D8D-A11E-806F3C402721"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFeatureDataset
        Inherits IDataset
        Function CreateFeatureClass(Name As String, Fields As IFields, CLSID As UID, EXTCLSID As UID, FeatureType As esriFeatureType, ShapeFieldName As String, ConfigKeyword As String) As IFeatureClass
    End Interface
End Namespace
