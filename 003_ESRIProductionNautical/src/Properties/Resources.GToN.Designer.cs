namespace ESRI.Production.Nautical.Properties {
    
    
    internal partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GLA_ObjectCode_Wreck {
            get {
                return ResourceManager.GetString("GLA_ObjectCode_Wreck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GLA_ObjectType_Area {
            get {
                return ResourceManager.GetString("GLA_ObjectType_Area", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GLA_ObjectType_Line {
            get {
                return ResourceManager.GetString("GLA_ObjectType_Line", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GLA_ProgressDescriptionCreatingLandAreas {
            get {
                return ResourceManager.GetString("GLA_ProgressDescriptionCreatingLandAreas", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GLA_ProgressDescriptionFindingErrors {
            get {
                return ResourceManager.GetString("GLA_ProgressDescriptionFindingErrors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GLA_ProgressDescriptionUpdatingLandAreas {
            get {
                return ResourceManager.GetString("GLA_ProgressDescriptionUpdatingLandAreas", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GLA_Warning_DeleteFeatureClass {
            get {
                return ResourceManager.GetString("GLA_Warning_DeleteFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GLA_Warning_NoSelection {
            get {
                return ResourceManager.GetString("GLA_Warning_NoSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GroupLayersByTheme {
            get {
                return ResourceManager.GetString("GroupLayersByTheme", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GroupLayersByTheme_DBS_Requires {
            get {
                return ResourceManager.GetString("GroupLayersByTheme_DBS_Requires", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap GroupLayersByThemeImage {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GroupLayersByThemeImage", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GroupLayersByThemeToolMessage {
            get {
                return ResourceManager.GetString("GroupLayersByThemeToolMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GteScaleBarCommandCaption {
            get {
                return ResourceManager.GetString("GteScaleBarCommandCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GteScaleBarCommandName {
            get {
                return ResourceManager.GetString("GteScaleBarCommandName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GteScaleBarCommandTooltip {
            get {
                return ResourceManager.GetString("GteScaleBarCommandTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GteScaleBarDescription {
            get {
                return ResourceManager.GetString("GteScaleBarDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap GteScaleBarFormatBitmap {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GteScaleBarFormatBitmap", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GteScaleBarHorizontalAlignment {
            get {
                return ResourceManager.GetString("GteScaleBarHorizontalAlignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GteScaleBarName {
            get {
                return ResourceManager.GetString("GteScaleBarName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap GTEScaleBars {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GTEScaleBars", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap GTEScaleBarsBitmap {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GTEScaleBarsBitmap", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GteScaleBarsSettingsSet {
            get {
                return ResourceManager.GetString("GteScaleBarsSettingsSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GteScaleBarsStyleSettings {
            get {
                return ResourceManager.GetString("GteScaleBarsStyleSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GteScaleBarVerticalLeftAlignment {
            get {
                return ResourceManager.GetString("GteScaleBarVerticalLeftAlignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GteScaleBarVerticalRightAlignment {
            get {
                return ResourceManager.GetString("GteScaleBarVerticalRightAlignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GteScaleBarWizardCaption {
            get {
                return ResourceManager.GetString("GteScaleBarWizardCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GteScaleBarWizardPageTitle {
            get {
                return ResourceManager.GetString("GteScaleBarWizardPageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string HACEditEnvironmentCommand_Caption {
            get {
                return ResourceManager.GetString("HACEditEnvironmentCommand_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string HACEditEnvironmentCommand_Message {
            get {
                return ResourceManager.GetString("HACEditEnvironmentCommand_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string HACEditEnvironmentCommand_Name {
            get {
                return ResourceManager.GetString("HACEditEnvironmentCommand_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string HACEditEnvironmentCommand_Tooltip {
            get {
                return ResourceManager.GetString("HACEditEnvironmentCommand_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string HDAT {
            get {
                return ResourceManager.GetString("HDAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string HDATDes {
            get {
                return ResourceManager.GetString("HDATDes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string HeightUnits {
            get {
                return ResourceManager.GetString("HeightUnits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string HeightUnitsDes {
            get {
                return ResourceManager.GetString("HeightUnitsDes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string HelpFile {
            get {
                return ResourceManager.GetString("HelpFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string HelpFileName {
            get {
                return ResourceManager.GetString("HelpFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string HemisphereIsNotValid {
            get {
                return ResourceManager.GetString("HemisphereIsNotValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string HistoricalName {
            get {
                return ResourceManager.GetString("HistoricalName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string HorizontalDatum {
            get {
                return ResourceManager.GetString("HorizontalDatum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string HorizontalDatumDes {
            get {
                return ResourceManager.GetString("HorizontalDatumDes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string HUNI {
            get {
                return ResourceManager.GetString("HUNI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string HUNIDes {
            get {
                return ResourceManager.GetString("HUNIDes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string HydroPointThinningDescription {
            get {
                return ResourceManager.GetString("HydroPointThinningDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string HydroPointThinningName {
            get {
                return ResourceManager.GetString("HydroPointThinningName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string IChart {
            get {
                return ResourceManager.GetString("IChart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string IDS_ANNO_CMD_NAME {
            get {
                return ResourceManager.GetString("IDS_ANNO_CMD_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string IENC {
            get {
                return ResourceManager.GetString("IENC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string IllegalFeaturesMessage {
            get {
                return ResourceManager.GetString("IllegalFeaturesMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ImportAOITitle {
            get {
                return ResourceManager.GetString("ImportAOITitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ImportingAOI {
            get {
                return ResourceManager.GetString("ImportingAOI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ImportWorkflowItemDisplay {
            get {
                return ResourceManager.GetString("ImportWorkflowItemDisplay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ImportWorkflowItemValue {
            get {
                return ResourceManager.GetString("ImportWorkflowItemValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InchesUnitCaption {
            get {
                return ResourceManager.GetString("InchesUnitCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string IncorrectLandAreaFeatureMessage {
            get {
                return ResourceManager.GetString("IncorrectLandAreaFeatureMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap IngestError {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("IngestError", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap IngestStepThrough {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("IngestStepThrough", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InputFeatureClass {
            get {
                return ResourceManager.GetString("InputFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string INSERT {
            get {
                return ResourceManager.GetString("INSERT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap InsertingScaleBarsBitmap {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("InsertingScaleBarsBitmap", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Instance_ID {
            get {
                return ResourceManager.GetString("Instance_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InstanceAOINotFound {
            get {
                return ResourceManager.GetString("InstanceAOINotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InstanceBSBMetadata {
            get {
                return ResourceManager.GetString("InstanceBSBMetadata", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InstanceChartMetadata {
            get {
                return ResourceManager.GetString("InstanceChartMetadata", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InstanceChartMetadataID {
            get {
                return ResourceManager.GetString("InstanceChartMetadataID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InstanceDBFileExists {
            get {
                return ResourceManager.GetString("InstanceDBFileExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InstanceMissingDatabase {
            get {
                return ResourceManager.GetString("InstanceMissingDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InstanceMissingDatabaseCaption {
            get {
                return ResourceManager.GetString("InstanceMissingDatabaseCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InstanceS57Metadata {
            get {
                return ResourceManager.GetString("InstanceS57Metadata", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InsufficientFeaturesMessage {
            get {
                return ResourceManager.GetString("InsufficientFeaturesMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string IntersectingLayersMasksToolName {
            get {
                return ResourceManager.GetString("IntersectingLayersMasksToolName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string IntMustBeInRange {
            get {
                return ResourceManager.GetString("IntMustBeInRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string INTU {
            get {
                return ResourceManager.GetString("INTU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string INTUDes {
            get {
                return ResourceManager.GetString("INTUDes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidCDRWorkspace {
            get {
                return ResourceManager.GetString("InvalidCDRWorkspace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidChartAOICount {
            get {
                return ResourceManager.GetString("InvalidChartAOICount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidCNMDate {
            get {
                return ResourceManager.GetString("InvalidCNMDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidDirectoryCaption {
            get {
                return ResourceManager.GetString("InvalidDirectoryCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidEditWorkspaceMessage {
            get {
                return ResourceManager.GetString("InvalidEditWorkspaceMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidFeatureSelected {
            get {
                return ResourceManager.GetString("InvalidFeatureSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidHostCaption {
            get {
                return ResourceManager.GetString("InvalidHostCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidHostMessage {
            get {
                return ResourceManager.GetString("InvalidHostMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidIndxLayer {
            get {
                return ResourceManager.GetString("InvalidIndxLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidInput {
            get {
                return ResourceManager.GetString("InvalidInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidLayerRef {
            get {
                return ResourceManager.GetString("InvalidLayerRef", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidNTMDate {
            get {
                return ResourceManager.GetString("InvalidNTMDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidOutputFolder {
            get {
                return ResourceManager.GetString("InvalidOutputFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidPLCaption {
            get {
                return ResourceManager.GetString("InvalidPLCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidRange {
            get {
                return ResourceManager.GetString("InvalidRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidSelectionCaption {
            get {
                return ResourceManager.GetString("InvalidSelectionCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidSlavesMessage {
            get {
                return ResourceManager.GetString("InvalidSlavesMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidSourceGDB {
            get {
                return ResourceManager.GetString("InvalidSourceGDB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidSourceGDBNameLength {
            get {
                return ResourceManager.GetString("InvalidSourceGDBNameLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidSourceGeodatabaseName {
            get {
                return ResourceManager.GetString("InvalidSourceGeodatabaseName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidUseDataAOICount {
            get {
                return ResourceManager.GetString("InvalidUseDataAOICount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidValue {
            get {
                return ResourceManager.GetString("InvalidValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string InvalidWorkspaceTitle {
            get {
                return ResourceManager.GetString("InvalidWorkspaceTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string IsNotDD {
            get {
                return ResourceManager.GetString("IsNotDD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string IsNotDMS {
            get {
                return ResourceManager.GetString("IsNotDMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string IsNotFeatureLayer {
            get {
                return ResourceManager.GetString("IsNotFeatureLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string IsNotFound {
            get {
                return ResourceManager.GetString("IsNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string IsNotGeoFeatureLayer {
            get {
                return ResourceManager.GetString("IsNotGeoFeatureLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ItemNotFound {
            get {
                return ResourceManager.GetString("ItemNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string IWC {
            get {
                return ResourceManager.GetString("IWC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string KilometersUnitCaption {
            get {
                return ResourceManager.GetString("KilometersUnitCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string KnnFN {
            get {
                return ResourceManager.GetString("KnnFN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string KnnFNDes {
            get {
                return ResourceManager.GetString("KnnFNDes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string KnnNA {
            get {
                return ResourceManager.GetString("KnnNA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string KnnNADes {
            get {
                return ResourceManager.GetString("KnnNADes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string KnnNU {
            get {
                return ResourceManager.GetString("KnnNU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string KnnNUDes {
            get {
                return ResourceManager.GetString("KnnNUDes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string KnnTY {
            get {
                return ResourceManager.GetString("KnnTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string KnnTYDes {
            get {
                return ResourceManager.GetString("KnnTYDes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string KnowledgebaseMissing {
            get {
                return ResourceManager.GetString("KnowledgebaseMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string KNPSD {
            get {
                return ResourceManager.GetString("KNPSD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string KNPSDDes {
            get {
                return ResourceManager.GetString("KNPSDDes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string KNPUN {
            get {
                return ResourceManager.GetString("KNPUN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string KNPUNDes {
            get {
                return ResourceManager.GetString("KNPUNDes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string KNQGC {
            get {
                return ResourceManager.GetString("KNQGC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string KNQGCDes {
            get {
                return ResourceManager.GetString("KNQGCDes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string KNQSC {
            get {
                return ResourceManager.GetString("KNQSC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string KNQSCDes {
            get {
                return ResourceManager.GetString("KNQSCDes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string KNQVC {
            get {
                return ResourceManager.GetString("KNQVC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string KNQVCDes {
            get {
                return ResourceManager.GetString("KNQVCDes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string LabelingCaption {
            get {
                return ResourceManager.GetString("LabelingCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string LabelNames {
            get {
                return ResourceManager.GetString("LabelNames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string LabelSoundP {
            get {
                return ResourceManager.GetString("LabelSoundP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string LabelSoundPMsg {
            get {
                return ResourceManager.GetString("LabelSoundPMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string LabelSoundPTooltip {
            get {
                return ResourceManager.GetString("LabelSoundPTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string LargeAttachmentFileSize {
            get {
                return ResourceManager.GetString("LargeAttachmentFileSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string LastMod {
            get {
                return ResourceManager.GetString("LastMod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string LastModDes {
            get {
                return ResourceManager.GetString("LastModDes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string LatitudeFailed {
            get {
                return ResourceManager.GetString("LatitudeFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string LayerFailed {
            get {
                return ResourceManager.GetString("LayerFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string LayerIsMissing {
            get {
                return ResourceManager.GetString("LayerIsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string LayerIsNotPolygon {
            get {
                return ResourceManager.GetString("LayerIsNotPolygon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string LayerNotFound {
            get {
                return ResourceManager.GetString("LayerNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string LBO {
            get {
                return ResourceManager.GetString("LBO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        internal static byte[] LightSectorsEditingCursor {
            get {
                return ((byte[])(ResourceManager.GetObject("LightSectorsEditingCursor", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        internal static byte[] LightSectorsEditingResizeCursor {
            get {
                return ((byte[])(ResourceManager.GetObject("LightSectorsEditingResizeCursor", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap LightSectorsEditingToolBitmap {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LightSectorsEditingToolBitmap", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ListFieldsImg2 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ListFieldsImg2", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string LoadLayers {
            get {
                return ResourceManager.GetString("LoadLayers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string LogFile {
            get {
                return ResourceManager.GetString("LogFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string LongFailed {
            get {
                return ResourceManager.GetString("LongFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Manufacturer {
            get {
                return ResourceManager.GetString("Manufacturer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ManufacturerDes {
            get {
                return ResourceManager.GetString("ManufacturerDes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MapUnits {
            get {
                return ResourceManager.GetString("MapUnits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MasterSlaveLabel {
            get {
                return ResourceManager.GetString("MasterSlaveLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MetadataALayerName {
            get {
                return ResourceManager.GetString("MetadataALayerName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MetersUnitCaption {
            get {
                return ResourceManager.GetString("MetersUnitCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MFF {
            get {
                return ResourceManager.GetString("MFF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MilesUnitCaption {
            get {
                return ResourceManager.GetString("MilesUnitCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MillimetersUnitCaption {
            get {
                return ResourceManager.GetString("MillimetersUnitCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Min4pointsNeeded {
            get {
                return ResourceManager.GetString("Min4pointsNeeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Min4pointsNeeded2 {
            get {
                return ResourceManager.GetString("Min4pointsNeeded2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MinutesFailed {
            get {
                return ResourceManager.GetString("MinutesFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MissingExtractionSelection {
            get {
                return ResourceManager.GetString("MissingExtractionSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MissingGPToolCommandCaption {
            get {
                return ResourceManager.GetString("MissingGPToolCommandCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MissingOutputFolder {
            get {
                return ResourceManager.GetString("MissingOutputFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MissingProductMetadata {
            get {
                return ResourceManager.GetString("MissingProductMetadata", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MissingReplicaName {
            get {
                return ResourceManager.GetString("MissingReplicaName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MissingScalebandInput {
            get {
                return ResourceManager.GetString("MissingScalebandInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MissingTableMsg {
            get {
                return ResourceManager.GetString("MissingTableMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MissingTargetFGDB {
            get {
                return ResourceManager.GetString("MissingTargetFGDB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MissingTextAnnoMsg {
            get {
                return ResourceManager.GetString("MissingTextAnnoMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MissingVersionSelection {
            get {
                return ResourceManager.GetString("MissingVersionSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MoveAnnotationErrorNoAnnoEditTool {
            get {
                return ResourceManager.GetString("MoveAnnotationErrorNoAnnoEditTool", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MoveAnnotationErrorNoAnnoLayers {
            get {
                return ResourceManager.GetString("MoveAnnotationErrorNoAnnoLayers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MoveAnnotationPropertiesEditpOperationComment {
            get {
                return ResourceManager.GetString("MoveAnnotationPropertiesEditpOperationComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap MoveAnnotationToolBitmap {
            get {
                object obj = ResourceManager.GetObject("MoveAnnotationToolBitmap", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MoveAnnotationToolCaption {
            get {
                return ResourceManager.GetString("MoveAnnotationToolCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MoveAnnotationToolDoNotShowWarning {
            get {
                return ResourceManager.GetString("MoveAnnotationToolDoNotShowWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MoveAnnotationToolMessage {
            get {
                return ResourceManager.GetString("MoveAnnotationToolMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MoveAnnotationToolName {
            get {
                return ResourceManager.GetString("MoveAnnotationToolName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MoveAnnotationToolNoAssociatedLayer {
            get {
                return ResourceManager.GetString("MoveAnnotationToolNoAssociatedLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MoveAnnotationToolTooltip {
            get {
                return ResourceManager.GetString("MoveAnnotationToolTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MoveFFrom {
            get {
                return ResourceManager.GetString("MoveFFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MoveFTo {
            get {
                return ResourceManager.GetString("MoveFTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MultipleFeaturesSelected {
            get {
                return ResourceManager.GetString("MultipleFeaturesSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MultipleMetadataException {
            get {
                return ResourceManager.GetString("MultipleMetadataException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MultipleRepLabel {
            get {
                return ResourceManager.GetString("MultipleRepLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MultipleWSFoundMsg {
            get {
                return ResourceManager.GetString("MultipleWSFoundMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MustBeGreaterThanZero {
            get {
                return ResourceManager.GetString("MustBeGreaterThanZero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MustBeNumericValue {
            get {
                return ResourceManager.GetString("MustBeNumericValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MustSpecifyOutputPath {
            get {
                return ResourceManager.GetString("MustSpecifyOutputPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NAM_ItemNotFound {
            get {
                return ResourceManager.GetString("NAM_ItemNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NameMustBeSpecified {
            get {
                return ResourceManager.GetString("NameMustBeSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Nautical_E_Agency_FIDS_Not_Set {
            get {
                return ResourceManager.GetString("Nautical_E_Agency_FIDS_Not_Set", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NauticalBSBComponentCategory {
            get {
                return ResourceManager.GetString("NauticalBSBComponentCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NauticalBSBToolbarCaption {
            get {
                return ResourceManager.GetString("NauticalBSBToolbarCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NauticalBSBToolbarName {
            get {
                return ResourceManager.GetString("NauticalBSBToolbarName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NauticalCartographyComponentCategory {
            get {
                return ResourceManager.GetString("NauticalCartographyComponentCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NauticalCartographyToolbarCaption {
            get {
                return ResourceManager.GetString("NauticalCartographyToolbarCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NauticalCartographyToolbarName {
            get {
                return ResourceManager.GetString("NauticalCartographyToolbarName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NauticalCategory {
            get {
                return ResourceManager.GetString("NauticalCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NauticalCompilationScaleCommandCaption {
            get {
                return ResourceManager.GetString("NauticalCompilationScaleCommandCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NauticalCompilationScaleCommandMessage {
            get {
                return ResourceManager.GetString("NauticalCompilationScaleCommandMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NauticalCompilationScaleCommandName {
            get {
                return ResourceManager.GetString("NauticalCompilationScaleCommandName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NauticalCompilationScaleToolTip {
            get {
                return ResourceManager.GetString("NauticalCompilationScaleToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NauticalComponentCategory {
            get {
                return ResourceManager.GetString("NauticalComponentCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap NauticalDNCDqyShowCreateFeature {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("NauticalDNCDqyShowCreateFeature", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NauticalEditExtensionErrMessage {
            get {
                return ResourceManager.GetString("NauticalEditExtensionErrMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NauticalEditingCartographyToolbarCaption {
            get {
                return ResourceManager.GetString("NauticalEditingCartographyToolbarCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NauticalEditingCartographyToolbarName {
            get {
                return ResourceManager.GetString("NauticalEditingCartographyToolbarName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NauticalExtension_ErrorTurningOnProductionMapping {
            get {
                return ResourceManager.GetString("NauticalExtension_ErrorTurningOnProductionMapping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NauticalExtension_ErrorTurningOnReviewer {
            get {
                return ResourceManager.GetString("NauticalExtension_ErrorTurningOnReviewer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NauticalExtensionBeginShutdown {
            get {
                return ResourceManager.GetString("NauticalExtensionBeginShutdown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NauticalExtensionBeginStartup {
            get {
                return ResourceManager.GetString("NauticalExtensionBeginStartup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NauticalExtensionBuildNumber {
            get {
                return ResourceManager.GetString("NauticalExtensionBuildNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NauticalExtensionDescription1 {
            get {
                return ResourceManager.GetString("NauticalExtensionDescription1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string NauticalExtensionDescription2 {
            get {
                return ResourceManager.GetString("NauticalExtensionDescription2", resourceCulture);
            }
        }
    }
}
