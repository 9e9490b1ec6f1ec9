' Stand-in for the vendor framework's IPLTSUtils interface (helpers over rows, tables, workspaces, maps and geometries).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("262ED777-C560-4258-B9A3-EA95F7700971"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPLTSUtils
        Function Row_FindValueBSTR(ByVal ipRow As Global.ESRI.ArcGIS.Geodatabase.IRow, ByVal sFieldName As String, ByVal bRaiseError As Boolean) As String
        Function Row_FindValueDOUBLE(ByVal ipRow As Global.ESRI.ArcGIS.Geodatabase.IRow, ByVal sFieldName As String, ByVal bRaiseError As Boolean) As Double
        Function Row_FindValueLONG(ByVal ipRow As Global.ESRI.ArcGIS.Geodatabase.IRow, ByVal sFieldName As String, ByVal bRaiseError As Boolean) As Integer
        Function Row_FindValueSHORT(ByVal ipRow As Global.ESRI.ArcGIS.Geodatabase.IRow, ByVal sFieldName As String, ByVal bRaiseError As Boolean) As Short
        Function Row_FindValueVARIANT(ByVal ipRow As Global.ESRI.ArcGIS.Geodatabase.IRow, ByVal sFieldName As String) As Object
        Function Table_GetDatabase(ByVal ipTable As Global.ESRI.ArcGIS.Geodatabase.ITable) As String
        Function Table_GetOwner(ByVal ipTable As Global.ESRI.ArcGIS.Geodatabase.ITable) As String
        Function Table_GetName(ByVal ipTable As Global.ESRI.ArcGIS.Geodatabase.ITable) As String
        Function Table_GetTableFromTable(ByVal ipTable As Global.ESRI.ArcGIS.Geodatabase.ITable, ByVal sTableName As String) As Global.ESRI.ArcGIS.Geodatabase.ITable
        Function Table_IsEditable(ByVal ipTable As Global.ESRI.ArcGIS.Geodatabase.ITable) As Boolean
        Function Workspace_DatasetExists(ByVal ipWorkspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace, ByVal sName As String) As Boolean
        Function Workspace_FindQualifiedDatasetName(ByVal ipWorkspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace, ByVal eType As Global.ESRI.ArcGIS.Geodatabase.esriDatasetType, ByVal sName As String) As String
        Function Workspace_GetTime(ByVal ipWorkspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace) As String
        Function Workspace_IsWorkspaceEqual(ByVal ipWorkspace1 As Global.ESRI.ArcGIS.Geodatabase.IWorkspace, ByVal ipWorkspace2 As Global.ESRI.ArcGIS.Geodatabase.IWorkspace) As Boolean
        Function Workspace_OpenTable(ByVal ipWorkspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace, ByVal sName As String) As Global.ESRI.ArcGIS.Geodatabase.ITable
        Function Workspace_OpenFeatureClass(ByVal ipWorkspace As Global.ESRI.ArcGIS.Geodatabase.IWorkspace, ByVal sName As String) As Global.ESRI.ArcGIS.Geodatabase.IFeatureClass
        Function Workspace_TableExists(ByVal ipFeatureWorkspace As Global.ESRI.ArcGIS.Geodatabase.IFeatureWorkspace, ByVal sName As String) As Boolean
        Function DatasetName_CheckPrivileges(ByVal sDatasetName As String, ByVal lPrivilege As Integer) As Boolean
        Function Dataset_HasVersionedTopology(ByVal ipDataset As Global.ESRI.ArcGIS.Geodatabase.IDataset) As Boolean
        Function FeatureClass_IsZAware(ByVal ipFeatureClass As Global.ESRI.ArcGIS.Geodatabase.IFeatureClass) As Boolean
        Sub Geometry_MakeZAware(ByVal ipGeometry As Global.ESRI.ArcGIS.Geometry.IGeometry, ByVal bZAware As Boolean)
        Function GetDirectoryPath(ByVal eDirectory As productionDirectoryPath) As String
        Function Map_GetLayerFromName(ByVal ipMap As Global.ESRI.ArcGIS.Carto.IMap, ByVal sLayerName As String, ByVal bSearchGroups As Boolean) As Global.ESRI.ArcGIS.Carto.ILayer
        Function MetersToPage(ByVal dMeters As Double, ByVal ipPage As Global.ESRI.ArcGIS.Carto.IPage) As Double
        Function DegreesToRadians(ByVal dDegrees As Double) As Double
        Function DatasetName_GetUnqualifiedName(ByVal ipDatasetName As Global.ESRI.ArcGIS.Geodatabase.IDatasetName) As String
        Function Color_BuildRGB(ByVal iRed As Integer, ByVal iGreen As Integer, ByVal iBlue As Integer) As Global.ESRI.ArcGIS.Display.IRgbColor
        Function Color_BuildCMYK(ByVal iCyan As Integer, ByVal iMagenta As Integer, ByVal iYellow As Integer, ByVal iBlack As Integer) As Global.ESRI.ArcGIS.Display.ICmykColor
        Function Symbol_BuildLineSymbol(ByVal dWidth As Double, ByVal eStyle As Global.ESRI.ArcGIS.Display.esriSimpleLineStyle, ByVal iRed As Integer, ByVal iGreen As Integer, ByVal iBlue As Integer) As Global.ESRI.ArcGIS.Display.ILineSymbol
        Function Symbol_BuildFillSymbol(ByVal ipOutline As Global.ESRI.ArcGIS.Display.ILineSymbol, ByVal eStyle As Global.ESRI.ArcGIS.Display.esriSimpleFillStyle, ByVal iRed As Integer, ByVal iGreen As Integer, ByVal iBlue As Integer) As Global.ESRI.ArcGIS.Display.IFillSymbol
        Function Symbol_BuildMarkerSymbol(ByVal dSize As Double, ByVal eStyle As Global.ESRI.ArcGIS.Display.esriSimpleMarkerStyle, ByVal iRed As Integer, ByVal iGreen As Integer, ByVal iBlue As Integer) As Global.ESRI.ArcGIS.Display.ISimpleMarkerSymbol
        Function Polygon_BuildPolygon(ByVal dX As Double, ByVal dY As Double, ByVal dWidth As Double, ByVal dHeight As Double) As Global.ESRI.ArcGIS.Geometry.IPolygon
        Function Envelope_GetPolygon(ByVal ipEnvelope As Global.ESRI.ArcGIS.Geometry.IEnvelope) As Global.ESRI.ArcGIS.Geometry.IPolygon
        Function Element_BuildTextElement(ByVal ipPoint As Global.ESRI.ArcGIS.Geometry.IPoint, ByVal ipTextSymbol As Global.ESRI.ArcGIS.Display.ITextSymbol, ByVal sText As String, ByVal dAngle As Double) As Global.ESRI.ArcGIS.Carto.ITextElement
        Function Element_BuildPolygonElement(ByVal ipPolygon As Global.ESRI.ArcGIS.Geometry.IPolygon, ByVal ipFillSymbol As Global.ESRI.ArcGIS.Display.IFillSymbol) As Global.ESRI.ArcGIS.Carto.IFillShapeElement
        Function Element_GetTextElementEnvelope(ByVal ipTextElement As Global.ESRI.ArcGIS.Carto.ITextElement, ByVal ipDisplay As Global.ESRI.ArcGIS.Display.IDisplay) As Global.ESRI.ArcGIS.Geometry.IEnvelope
        Function Map_GetFeatureLayer(ByVal ipMap As Global.ESRI.ArcGIS.Carto.IMap, ByVal sLayerName As String, ByVal eGeometryType As Global.ESRI.ArcGIS.Geometry.esriGeometryType, ByVal bSelectableOnly As Boolean) As Global.ESRI.ArcGIS.Carto.IFeatureLayer
        Function Map_GetFeatureLayerFromFeatureClassName(ByVal ipMap As Global.ESRI.ArcGIS.Carto.IMap, ByVal sClassName As String, ByVal eGeometryType As Global.ESRI.ArcGIS.Geometry.esriGeometryType, ByVal bSelectableOnly As Boolean) As Global.ESRI.ArcGIS.Carto.IFeatureLayer
        Function GraphicsContainer_FindMapFrame(ByVal ipGraphicsContainer As Global.ESRI.ArcGIS.Carto.IGraphicsContainer, ByVal ipMap As Global.ESRI.ArcGIS.Carto.IMap) As Global.ESRI.ArcGIS.Carto.IMapFrame
        Sub ActiveView_FlashGeometry(ByVal ipActiveView As Global.ESRI.ArcGIS.Carto.IActiveView, ByVal ipGeometry As Global.ESRI.ArcGIS.Geometry.IGeometry, ByVal ipSymbol As Global.ESRI.ArcGIS.Display.ISymbol)
        ''' <summary>
        ''' This member and the one declared at 594 share the name DatasetName_CheckPrivileges, one
        ''' taking a dataset name string and the other an IName. A COM type library cannot give one
        ''' interface two methods with the same name, so the vendor's real interface cannot carry
        ''' both under this single name, as this stub does.
        ''' </summary>
        Function DatasetName_CheckPrivileges(ByVal ipName As Global.ESRI.ArcGIS.esriSystem.IName, ByVal lPrivilege As Integer) As Boolean
        Sub ProductionDatabase_SetActiveModelVersion(ByVal ipDatabase As IProductionDatabase, ByVal ipProductLibrary As IProductLibrary, ByVal ipModelVersion As ICKBModelVersion)
    End Interface
End Namespace
