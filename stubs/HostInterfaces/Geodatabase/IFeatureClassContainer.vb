' Stand-in for the host's IFeatureClassContainer interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("714F3FFF-F650-4A0B-8771-CAAA503262D1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFeatureClassContainer
        ReadOnly Property ClassCount As Integer
        ReadOnly Property [Class](Index As Integer) As IFeatureClass
        ReadOnly Property ClassByName(Name As String) As IFeatureClass
        ReadOnly Property ClassByID(ID As Integer) As IFeatureClass
        ReadOnly Property Classes As IEnumFeatureClass
    End Interface
End Namespace
