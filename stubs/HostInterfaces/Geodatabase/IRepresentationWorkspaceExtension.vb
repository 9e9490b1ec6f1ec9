' Stand-in for the host's IRepresentationWorkspaceExtension interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("0cd68475-c71c-4f7b-b6ff-39d4c939e41a"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRepresentationWorkspaceExtension
        ReadOnly Property FeatureClassHasRepresentations(FeatureClass As IFeatureClass) As Boolean
        ReadOnly Property FeatureClassRepresentationNames(FeatureClass As IFeatureClass) As IEnumDatasetName
    End Interface
End Namespace
