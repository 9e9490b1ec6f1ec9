// Stand-in for the vendor framework's ProductionConstants coclass: each component or extension is named as its
// property without the "Name" ending (PCatEnvironmentName is "PCatEnvironment"); the framework extension is
// "Production Framework", the name FrameworkExtensionClass carries.
namespace ESRI.Production.Engine
{
    public class ProductionConstantsClass : IProductionConstants
    {
        public string AISChartingDatabaseUpgraderName { get { return "AISChartingDatabaseUpgrader"; } }
        public string AISDatabaseUpgraderName { get { return "AISDatabaseUpgrader"; } }
        public string AeronauticalPDEnvironmentName { get { return "AeronauticalPDEnvironment"; } }
        public string AeronauticalPLEnvironmentName { get { return "AeronauticalPLEnvironment"; } }
        public string AirspaceAreasPreferenceManagerName { get { return "AirspaceAreasPreferenceManager"; } }
        public string AirspaceLinePreferenceManagerName { get { return "AirspaceLinePreferenceManager"; } }
        public string CDBToolVersionManagerName { get { return "CDBToolVersionManager"; } }
        public string CDRInstanceManagerName { get { return "CDRInstanceManager"; } }
        public string CDRModelVersionManagerName { get { return "CDRModelVersionManager"; } }
        public string CKBDatabaseManagerName { get { return "CKBDatabaseManager"; } }
        public string CKBDatasetManagerName { get { return "CKBDatasetManager"; } }
        public string CKBFileDataManagerName { get { return "CKBFileDataManager"; } }
        public string CKBFileManagerName { get { return "CKBFileManager"; } }
        public string CKBFileVersionManagerName { get { return "CKBFileVersionManager"; } }
        public string CKBModelManagerName { get { return "CKBModelManager"; } }
        public string CKBModelVersionManagerName { get { return "CKBModelVersionManager"; } }
        public string CKBSpatialRefManagerName { get { return "CKBSpatialRefManager"; } }
        public string CKBUserManagerName { get { return "CKBUserManager"; } }
        public string ChangeReporterPreferenceManagerName { get { return "ChangeReporterPreferenceManager"; } }
        public string DataReviewerExtensionName { get { return "DataReviewerExtension"; } }
        public string DynamicUpdateXYManagerName { get { return "DynamicUpdateXYManager"; } }
        public string MLEntryManagerName { get { return "MLEntryManager"; } }
        public string MLRelationshipManagerName { get { return "MLRelationshipManager"; } }
        public string MTMaskingRuleManagerName { get { return "MTMaskingRuleManager"; } }
        public string MaskingRulePreferenceManagerName { get { return "MaskingRulePreferenceManager"; } }
        public string PCatClassVersionDatasetRelationshipManagerName { get { return "PCatClassVersionDatasetRelationshipManager"; } }
        public string PCatClassVersionManagerName { get { return "PCatClassVersionManager"; } }
        public string PCatEntryFileRelationshipManagerName { get { return "PCatEntryFileRelationshipManager"; } }
        public string PCatEntryTypeManagerName { get { return "PCatEntryTypeManager"; } }
        public string PCatEnvironmentName { get { return "PCatEnvironment"; } }
        public string PCatPermissionManagerName { get { return "PCatPermissionManager"; } }
        public string PCatRelationshipManagerName { get { return "PCatRelationshipManager"; } }
        public string PDEnvironmentName { get { return "PDEnvironment"; } }
        public string PLEnvironmentName { get { return "PLEnvironment"; } }
        public string PNClassVersionQueryManagerName { get { return "PNClassVersionQueryManager"; } }
        public string PNCustomObjectManagerName { get { return "PNCustomObjectManager"; } }
        public string PNEnvironmentName { get { return "PNEnvironment"; } }
        public string PNExtractionExclusionManagerName { get { return "PNExtractionExclusionManager"; } }
        public string PNExtractionQueryManagerName { get { return "PNExtractionQueryManager"; } }
        public string PNReplicationHistoryManagerName { get { return "PNReplicationHistoryManager"; } }
        public string ProductCatalogInfoExtensionName { get { return "ProductCatalogInfoExtension"; } }
        public string ProductionFrameworkExtensionName { get { return "Production Framework"; } }
        public string RouteProcessingPreferenceManagerName { get { return "RouteProcessingPreferenceManager"; } }
        public string WorkspacePropertyManagerName { get { return "WorkspacePropertyManager"; } }
    }
}
