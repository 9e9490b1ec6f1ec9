' Stand-in for the vendor framework's IProductionConstants interface: the names of the framework's components and extensions.
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("A4047FF9-BE6C-4574-9D66-93ED94B51D3E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IProductionConstants
        ReadOnly Property AISChartingDatabaseUpgraderName As String
        ReadOnly Property AISDatabaseUpgraderName As String
        ReadOnly Property AeronauticalPDEnvironmentName As String
        ReadOnly Property AeronauticalPLEnvironmentName As String
        ReadOnly Property AirspaceAreasPreferenceManagerName As String
        ReadOnly Property AirspaceLinePreferenceManagerName As String
        ReadOnly Property CDBToolVersionManagerName As String
        ReadOnly Property CDRInstanceManagerName As String
        ReadOnly Property CDRModelVersionManagerName As String
        ReadOnly Property CKBDatabaseManagerName As String
        ReadOnly Property CKBDatasetManagerName As String
        ReadOnly Property CKBFileDataManagerName As String
        ReadOnly Property CKBFileManagerName As String
        ReadOnly Property CKBFileVersionManagerName As String
        ReadOnly Property CKBModelManagerName As String
        ReadOnly Property CKBModelVersionManagerName As String
        ReadOnly Property CKBSpatialRefManagerName As String
        ReadOnly Property CKBUserManagerName As String
        ReadOnly Property ChangeReporterPreferenceManagerName As String
        ReadOnly Property DataReviewerExtensionName As String
        ReadOnly Property DynamicUpdateXYManagerName As String
        ReadOnly Property MLEntryManagerName As String
        ReadOnly Property MLRelationshipManagerName As String
        ReadOnly Property MTMaskingRuleManagerName As String
        ReadOnly Property MaskingRulePreferenceManagerName As String
        ReadOnly Property PCatClassVersionDatasetRelationshipManagerName As String
        ReadOnly Property PCatClassVersionManagerName As String
        ReadOnly Property PCatEntryFileRelationshipManagerName As String
        ReadOnly Property PCatEntryTypeManagerName As String
        ReadOnly Property PCatEnvironmentName As String
        ReadOnly Property PCatPermissionManagerName As String
        ReadOnly Property PCatRelationshipManagerName As String
        ReadOnly Property PDEnvironmentName As String
        ReadOnly Property PLEnvironmentName As String
        ReadOnly Property PNClassVersionQueryManagerName As String
        ReadOnly Property PNCustomObjectManagerName As String
        ReadOnly Property PNEnvironmentName As String
        ReadOnly Property PNExtractionExclusionManagerName As String
        ReadOnly Property PNExtractionQueryManagerName As String
        ReadOnly Property PNReplicationHistoryManagerName As String
        ReadOnly Property ProductCatalogInfoExtensionName As String
        ReadOnly Property ProductionFrameworkExtensionName As String
        ReadOnly Property RouteProcessingPreferenceManagerName As String
        ReadOnly Property WorkspacePropertyManagerName As String
    End Interface
End Namespace
