' Stand-in for the host's IFeatureCursor interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("B2BD4713-C944-4484-B7EF-BD783FBEBA36"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFeatureCursor
        ReadOnly Property Fields As IFields
        Function FindField(Name As String) As Integer
        Function NextFeature() As IFeature
        Function InsertFeature(buffer As IFeatureBuffer) As Object
        Sub UpdateFeature(Feature As IFeature)
        Sub DeleteFeature()
        Sub Flush()
    End Interface
End Namespace
