' Stand-in for the vendor's feature builder's scratch workspace (where construction geometries are kept while editing).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("FC615F34-F590-42A0-BA4D-6451869E7819"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFBScratchWorkspaceUtility
        Function IsWorkspaceEditable() As pltsFBFeatureDatasetState
        Function IsScratchWorkspace(ipWorkspace As IWorkspace) As Boolean
        Sub GetDatasetInfo(ipFeatureDataset As IFeatureDataset, <Out> ByRef ipNames As IPropertySet)
        Sub AddScratchPoint(ipPointProperties As IFBPointProperties, strName As String)
        Sub Clear()
        Sub Reset()
        ReadOnly Property Workspace As IWorkspace
        ReadOnly Property Polygons As IFeatureClass
        ReadOnly Property Polylines As IFeatureClass
        ReadOnly Property Points As IFeatureClass
        ReadOnly Property Topology As ITopology
        ReadOnly Property TempWorkspace As IWorkspace
        ReadOnly Property TempPolygons As IFeatureClass
        ReadOnly Property TempPolylines As IFeatureClass
        ReadOnly Property TempPoints As IFeatureClass
        ReadOnly Property TempTopology As ITopology
        ReadOnly Property SpatialReference As ISpatialReference
    End Interface
End Namespace
