' Stand-in for the vendor's feature builder's geometry interpreter (reads and writes feature builder geometries as features).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("4F455A38-F6F3-44BD-9C0A-DE840ED126CD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFBGeometryInterpreter
        ReadOnly Property Name As String
        ReadOnly Property DisplayName As String
        WriteOnly Property Environment As IFBEnvironment
        Property CurrentSubType As Integer
        Property CurrentTarget As IFeatureClass
        ReadOnly Property TargetSpatialReference As ISpatialReference
        Function DeleteFBGeometries(ipFBGeometryCollection As IFBGeometryCollection, <Out> ByRef intNumberDeletes As Integer) As Boolean
        Function GetFBPropertiesIndex(ipFeature As IFeature) As Integer
        Function HasFBProperties(ipFeatureClass As IFeatureClass) As Boolean
        Sub PerformUnitRead(ipFeature As IFeature, ByRef ipFBGeometry As IFBGeometry)
        Sub PerformUnitWrite(fbGeometry As IFBGeometry, ByRef feature As IFeature)
        Function ReadFBGeometries(ipSetofFeatures As ISet) As IFBGeometryCollection
        Function WriteFBGeometries(ByRef ipFBGeometryCollection As IFBGeometryCollection, blnUpdate As Boolean, <Out> ByRef intNumberUpdates As Integer, <Out> ByRef intNumberAdds As Integer) As Boolean
    End Interface
End Namespace
