namespace ESRI.Production.Nautical.Properties {
    internal partial class Resources {
        
        internal static string NauticalExtensionDescription3 {
            get {
                return ResourceManager.GetString("NauticalExtensionDescription3", resourceCulture);
            }
        }
        
        internal static string NauticalExtensionEndShutdown {
            get {
                return ResourceManager.GetString("NauticalExtensionEndShutdown", resourceCulture);
            }
        }
        
        internal static string NauticalExtensionEndStartup {
            get {
                return ResourceManager.GetString("NauticalExtensionEndStartup", resourceCulture);
            }
        }
        
        internal static string NauticalGDBToVPFToolCaption {
            get {
                return ResourceManager.GetString("NauticalGDBToVPFToolCaption", resourceCulture);
            }
        }
        
        internal static string NauticalGDBToVPFToolMessage {
            get {
                return ResourceManager.GetString("NauticalGDBToVPFToolMessage", resourceCulture);
            }
        }
        
        internal static string NauticalGDBToVPFToolName {
            get {
                return ResourceManager.GetString("NauticalGDBToVPFToolName", resourceCulture);
            }
        }
        
        internal static string NauticalGDBToVPFToolToolTip {
            get {
                return ResourceManager.GetString("NauticalGDBToVPFToolToolTip", resourceCulture);
            }
        }
        
        internal static string NauticalGeoprocessingMenu {
            get {
                return ResourceManager.GetString("NauticalGeoprocessingMenu", resourceCulture);
            }
        }
        
        internal static string NauticalGeoprocessingMenuCaption {
            get {
                return ResourceManager.GetString("NauticalGeoprocessingMenuCaption", resourceCulture);
            }
        }
        
        internal static string NauticalGeoprocessingMenuName {
            get {
                return ResourceManager.GetString("NauticalGeoprocessingMenuName", resourceCulture);
            }
        }
        
        internal static string NauticalGridsMenuCaption {
            get {
                return ResourceManager.GetString("NauticalGridsMenuCaption", resourceCulture);
            }
        }
        
        internal static string NauticalGridsMenuName {
            get {
                return ResourceManager.GetString("NauticalGridsMenuName", resourceCulture);
            }
        }
        
        internal static string NauticalMenuCaption {
            get {
                return ResourceManager.GetString("NauticalMenuCaption", resourceCulture);
            }
        }
        
        internal static string NauticalMenuName {
            get {
                return ResourceManager.GetString("NauticalMenuName", resourceCulture);
            }
        }
        
        internal static string NauticalMilesUnitCaption {
            get {
                return ResourceManager.GetString("NauticalMilesUnitCaption", resourceCulture);
            }
        }
        
        internal static string NauticalProjectName {
            get {
                return ResourceManager.GetString("NauticalProjectName", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyAddSetButton {
            get {
                return ResourceManager.GetString("NauticalPropertyAddSetButton", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyAgencyFIDSProperties {
            get {
                return ResourceManager.GetString("NauticalPropertyAgencyFIDSProperties", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyBadConfigFile {
            get {
                return ResourceManager.GetString("NauticalPropertyBadConfigFile", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyCancelButton {
            get {
                return ResourceManager.GetString("NauticalPropertyCancelButton", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyChooseSetName {
            get {
                return ResourceManager.GetString("NauticalPropertyChooseSetName", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyConfigurationPresent {
            get {
                return ResourceManager.GetString("NauticalPropertyConfigurationPresent", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyCurrentSetLabel {
            get {
                return ResourceManager.GetString("NauticalPropertyCurrentSetLabel", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyDeleteSetButton {
            get {
                return ResourceManager.GetString("NauticalPropertyDeleteSetButton", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyDeleteUnitConvRuleSetConfirm {
            get {
                return ResourceManager.GetString("NauticalPropertyDeleteUnitConvRuleSetConfirm", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyErrorDeterminingEditSession {
            get {
                return ResourceManager.GetString("NauticalPropertyErrorDeterminingEditSession", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyInvalidCDRWorkspace {
            get {
                return ResourceManager.GetString("NauticalPropertyInvalidCDRWorkspace", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyMultipleUnitConversions {
            get {
                return ResourceManager.GetString("NauticalPropertyMultipleUnitConversions", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyNoConversions {
            get {
                return ResourceManager.GetString("NauticalPropertyNoConversions", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyNoZValueFields {
            get {
                return ResourceManager.GetString("NauticalPropertyNoZValueFields", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyOKButton {
            get {
                return ResourceManager.GetString("NauticalPropertyOKButton", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyOpenConfigDialogDir {
            get {
                return ResourceManager.GetString("NauticalPropertyOpenConfigDialogDir", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyOpenConfigDialogFilter {
            get {
                return ResourceManager.GetString("NauticalPropertyOpenConfigDialogFilter", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyOpenConfigDialogTitle {
            get {
                return ResourceManager.GetString("NauticalPropertyOpenConfigDialogTitle", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyOpenWorkspaceButton {
            get {
                return ResourceManager.GetString("NauticalPropertyOpenWorkspaceButton", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyOpenWorkspaceTitle {
            get {
                return ResourceManager.GetString("NauticalPropertyOpenWorkspaceTitle", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyPage {
            get {
                return ResourceManager.GetString("NauticalPropertyPage", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyPageForm {
            get {
                return ResourceManager.GetString("NauticalPropertyPageForm", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyPrivilegesReadOnly {
            get {
                return ResourceManager.GetString("NauticalPropertyPrivilegesReadOnly", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyPrivilegesReadWrite {
            get {
                return ResourceManager.GetString("NauticalPropertyPrivilegesReadWrite", resourceCulture);
            }
        }
        
        internal static string NauticalPropertySetNameUsed {
            get {
                return ResourceManager.GetString("NauticalPropertySetNameUsed", resourceCulture);
            }
        }
        
        internal static string NauticalPropertySetUCsButton {
            get {
                return ResourceManager.GetString("NauticalPropertySetUCsButton", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyWorkspaceNotSet {
            get {
                return ResourceManager.GetString("NauticalPropertyWorkspaceNotSet", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyWSTypeFileSystem {
            get {
                return ResourceManager.GetString("NauticalPropertyWSTypeFileSystem", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyWSTypeLocal {
            get {
                return ResourceManager.GetString("NauticalPropertyWSTypeLocal", resourceCulture);
            }
        }
        
        internal static string NauticalPropertyWSTypeRemote {
            get {
                return ResourceManager.GetString("NauticalPropertyWSTypeRemote", resourceCulture);
            }
        }
        
        internal static string NauticalPublisherTitle {
            get {
                return ResourceManager.GetString("NauticalPublisherTitle", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap NauticalSelectUnverifiedFeatures {
            get {
                object obj = ResourceManager.GetObject("NauticalSelectUnverifiedFeatures", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string NauticalSolutionCat {
            get {
                return ResourceManager.GetString("NauticalSolutionCat", resourceCulture);
            }
        }
        
        internal static string NauticalSolutionExtension_Name {
            get {
                return ResourceManager.GetString("NauticalSolutionExtension_Name", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap NauticalSourceDiagramBitmap {
            get {
                object obj = ResourceManager.GetObject("NauticalSourceDiagramBitmap", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string NauticalSourceDiagramEditSessionStartedMessage {
            get {
                return ResourceManager.GetString("NauticalSourceDiagramEditSessionStartedMessage", resourceCulture);
            }
        }
        
        internal static string NauticalSourceDiagramFeatureclassIsLocked {
            get {
                return ResourceManager.GetString("NauticalSourceDiagramFeatureclassIsLocked", resourceCulture);
            }
        }
        
        internal static string NauticalSourceDiagramLayerAnnotationName {
            get {
                return ResourceManager.GetString("NauticalSourceDiagramLayerAnnotationName", resourceCulture);
            }
        }
        
        internal static string NauticalSourceDiagramLayerDisplayAnnottionName {
            get {
                return ResourceManager.GetString("NauticalSourceDiagramLayerDisplayAnnottionName", resourceCulture);
            }
        }
        
        internal static string NauticalSourceDiagramLayerFileInfoName {
            get {
                return ResourceManager.GetString("NauticalSourceDiagramLayerFileInfoName", resourceCulture);
            }
        }
        
        internal static string NauticalSourceDiagramLayerFileName {
            get {
                return ResourceManager.GetString("NauticalSourceDiagramLayerFileName", resourceCulture);
            }
        }
        
        internal static string NauticalSourceDiagramLayerRendererName {
            get {
                return ResourceManager.GetString("NauticalSourceDiagramLayerRendererName", resourceCulture);
            }
        }
        
        internal static string NauticalSourceDiagramMatadataLayerIsMissing {
            get {
                return ResourceManager.GetString("NauticalSourceDiagramMatadataLayerIsMissing", resourceCulture);
            }
        }
        
        internal static string NauticalSourceDiagramMergingGeometryIsEmpty {
            get {
                return ResourceManager.GetString("NauticalSourceDiagramMergingGeometryIsEmpty", resourceCulture);
            }
        }
        
        internal static string NauticalSourceDiagramMessageCaption {
            get {
                return ResourceManager.GetString("NauticalSourceDiagramMessageCaption", resourceCulture);
            }
        }
        
        internal static string NauticalSourceDiagramSourceLayerIsMissing {
            get {
                return ResourceManager.GetString("NauticalSourceDiagramSourceLayerIsMissing", resourceCulture);
            }
        }
        
        internal static string NauticalSourceDiagramTempFileExtension {
            get {
                return ResourceManager.GetString("NauticalSourceDiagramTempFileExtension", resourceCulture);
            }
        }
        
        internal static string NauticalSourceDiagramToolCaption {
            get {
                return ResourceManager.GetString("NauticalSourceDiagramToolCaption", resourceCulture);
            }
        }
        
        internal static string NauticalSourceDiagramToolMessage {
            get {
                return ResourceManager.GetString("NauticalSourceDiagramToolMessage", resourceCulture);
            }
        }
        
        internal static string NauticalSourceDiagramToolName {
            get {
                return ResourceManager.GetString("NauticalSourceDiagramToolName", resourceCulture);
            }
        }
        
        internal static string NauticalSourceDiagramToolToolTip {
            get {
                return ResourceManager.GetString("NauticalSourceDiagramToolToolTip", resourceCulture);
            }
        }
        
        internal static string NauticalSourceDiagramZoneConfidenceLayerFileName {
            get {
                return ResourceManager.GetString("NauticalSourceDiagramZoneConfidenceLayerFileName", resourceCulture);
            }
        }
        
        internal static string NauticalStyleName {
            get {
                return ResourceManager.GetString("NauticalStyleName", resourceCulture);
            }
        }
        
        internal static string NauticalToolsCategoryName {
            get {
                return ResourceManager.GetString("NauticalToolsCategoryName", resourceCulture);
            }
        }
        
        internal static string NauticalUtils {
            get {
                return ResourceManager.GetString("NauticalUtils", resourceCulture);
            }
        }
        
        internal static string NewFeatureTask {
            get {
                return ResourceManager.GetString("NewFeatureTask", resourceCulture);
            }
        }
        
        internal static string NewProduct {
            get {
                return ResourceManager.GetString("NewProduct", resourceCulture);
            }
        }
        
        internal static string NewProductEditionCannotBeZero {
            get {
                return ResourceManager.GetString("NewProductEditionCannotBeZero", resourceCulture);
            }
        }
        
        internal static string BELVEDORFileNotValid {
            get {
                return ResourceManager.GetString("BELVEDORFileNotValid", resourceCulture);
            }
        }
        
        internal static string NISMustBeSetBeforeOwner {
            get {
                return ResourceManager.GetString("NISMustBeSetBeforeOwner", resourceCulture);
            }
        }
        
        internal static string NISNotSet {
            get {
                return ResourceManager.GetString("NISNotSet", resourceCulture);
            }
        }
        
        internal static string NISNotSetExportWizard {
            get {
                return ResourceManager.GetString("NISNotSetExportWizard", resourceCulture);
            }
        }
        
        internal static string NIWCreatingInstanceStatusDialogTitle {
            get {
                return ResourceManager.GetString("NIWCreatingInstanceStatusDialogTitle", resourceCulture);
            }
        }
        
        internal static string NIWErrorInvalidProductMetadata {
            get {
                return ResourceManager.GetString("NIWErrorInvalidProductMetadata", resourceCulture);
            }
        }
        
        internal static string NIWErrorInvalidSolutionType {
            get {
                return ResourceManager.GetString("NIWErrorInvalidSolutionType", resourceCulture);
            }
        }
        
        internal static string NIWInstanceSummaryPageSubTitle {
            get {
                return ResourceManager.GetString("NIWInstanceSummaryPageSubTitle", resourceCulture);
            }
        }
        
        internal static string NIWUnableToLaunchMessage {
            get {
                return ResourceManager.GetString("NIWUnableToLaunchMessage", resourceCulture);
            }
        }
        
        internal static string NJTTableIsMissing {
            get {
                return ResourceManager.GetString("NJTTableIsMissing", resourceCulture);
            }
        }
        
        internal static string NoChartInstancesPresent {
            get {
                return ResourceManager.GetString("NoChartInstancesPresent", resourceCulture);
            }
        }
        
        internal static string NoChartInstancesPresentCaption {
            get {
                return ResourceManager.GetString("NoChartInstancesPresentCaption", resourceCulture);
            }
        }
        
        internal static string NoCKBAccess {
            get {
                return ResourceManager.GetString("NoCKBAccess", resourceCulture);
            }
        }
        
        internal static string NoCoverageAOIFound {
            get {
                return ResourceManager.GetString("NoCoverageAOIFound", resourceCulture);
            }
        }
        
        internal static string NoCustomObject {
            get {
                return ResourceManager.GetString("NoCustomObject", resourceCulture);
            }
        }
        
        internal static string NoDQYAreaLoaded {
            get {
                return ResourceManager.GetString("NoDQYAreaLoaded", resourceCulture);
            }
        }
        
        internal static string NoDuplicateNotesFound {
            get {
                return ResourceManager.GetString("NoDuplicateNotesFound", resourceCulture);
            }
        }
        
        internal static string NoEditor {
            get {
                return ResourceManager.GetString("NoEditor", resourceCulture);
            }
        }
        
        internal static string NoExportsSpecified {
            get {
                return ResourceManager.GetString("NoExportsSpecified", resourceCulture);
            }
        }
        
        internal static string NoFeatureFound {
            get {
                return ResourceManager.GetString("NoFeatureFound", resourceCulture);
            }
        }
        
        internal static string NoFeaturesCut {
            get {
                return ResourceManager.GetString("NoFeaturesCut", resourceCulture);
            }
        }
        
        internal static string NoFeaturesFound {
            get {
                return ResourceManager.GetString("NoFeaturesFound", resourceCulture);
            }
        }
        
        internal static string NoFeaturesMessage {
            get {
                return ResourceManager.GetString("NoFeaturesMessage", resourceCulture);
            }
        }
        
        internal static string NoFeaturesSelect {
            get {
                return ResourceManager.GetString("NoFeaturesSelect", resourceCulture);
            }
        }
        
        internal static string NoIpFeatureSelected {
            get {
                return ResourceManager.GetString("NoIpFeatureSelected", resourceCulture);
            }
        }
        
        internal static string NoLayersMessage {
            get {
                return ResourceManager.GetString("NoLayersMessage", resourceCulture);
            }
        }
        
        internal static string NoLayersToGroupByTheme {
            get {
                return ResourceManager.GetString("NoLayersToGroupByTheme", resourceCulture);
            }
        }
        
        internal static string NoLwUnitsToConversion {
            get {
                return ResourceManager.GetString("NoLwUnitsToConversion", resourceCulture);
            }
        }
        
        internal static string NoMastersMessage {
            get {
                return ResourceManager.GetString("NoMastersMessage", resourceCulture);
            }
        }
        
        internal static string NonAOISelected {
            get {
                return ResourceManager.GetString("NonAOISelected", resourceCulture);
            }
        }
        
        internal static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        internal static string NonMatchingDncCdNumberSelected {
            get {
                return ResourceManager.GetString("NonMatchingDncCdNumberSelected", resourceCulture);
            }
        }
        
        internal static string NonMatchingVpfProductSelected {
            get {
                return ResourceManager.GetString("NonMatchingVpfProductSelected", resourceCulture);
            }
        }
        
        internal static string NonNauticalWorkspaceMessage {
            get {
                return ResourceManager.GetString("NonNauticalWorkspaceMessage", resourceCulture);
            }
        }
        
        internal static string NoNotesMess {
            get {
                return ResourceManager.GetString("NoNotesMess", resourceCulture);
            }
        }
        
        internal static string NoNumFieldsMsg {
            get {
                return ResourceManager.GetString("NoNumFieldsMsg", resourceCulture);
            }
        }
        
        internal static string NorthLatIsNotValid {
            get {
                return ResourceManager.GetString("NorthLatIsNotValid", resourceCulture);
            }
        }
        
        internal static string NoSelectedFeaturesToConflate {
            get {
                return ResourceManager.GetString("NoSelectedFeaturesToConflate", resourceCulture);
            }
        }
        
        internal static string NoSlavesMessage {
            get {
                return ResourceManager.GetString("NoSlavesMessage", resourceCulture);
            }
        }
        
        internal static string NoSRELInfoFoundMessage {
            get {
                return ResourceManager.GetString("NoSRELInfoFoundMessage", resourceCulture);
            }
        }
        
        internal static string NoSRELTableMessage {
            get {
                return ResourceManager.GetString("NoSRELTableMessage", resourceCulture);
            }
        }
        
        internal static string NotAllowChangeAgencyInEditSession {
            get {
                return ResourceManager.GetString("NotAllowChangeAgencyInEditSession", resourceCulture);
            }
        }
        
        internal static string NotEditingMsg {
            get {
                return ResourceManager.GetString("NotEditingMsg", resourceCulture);
            }
        }
        
        internal static string NotesEditorCmdName {
            get {
                return ResourceManager.GetString("NotesEditorCmdName", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap NotesEditorImage2 {
            get {
                object obj = ResourceManager.GetObject("NotesEditorImage2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string NotesEditorMsg {
            get {
                return ResourceManager.GetString("NotesEditorMsg", resourceCulture);
            }
        }
        
        internal static string NotesMess {
            get {
                return ResourceManager.GetString("NotesMess", resourceCulture);
            }
        }
        
        internal static string NoticeDate {
            get {
                return ResourceManager.GetString("NoticeDate", resourceCulture);
            }
        }
        
        internal static string NoticeToMariners {
            get {
                return ResourceManager.GetString("NoticeToMariners", resourceCulture);
            }
        }
        
        internal static string NotInLayoutView {
            get {
                return ResourceManager.GetString("NotInLayoutView", resourceCulture);
            }
        }
        
        internal static string NotTablesFoundInGDB {
            get {
                return ResourceManager.GetString("NotTablesFoundInGDB", resourceCulture);
            }
        }
        
        internal static string NoUpdatesAvailble {
            get {
                return ResourceManager.GetString("NoUpdatesAvailble", resourceCulture);
            }
        }
        
        internal static string NoValidFeaturesMessage {
            get {
                return ResourceManager.GetString("NoValidFeaturesMessage", resourceCulture);
            }
        }
        
        internal static string NoVersionsExist {
            get {
                return ResourceManager.GetString("NoVersionsExist", resourceCulture);
            }
        }
        
        internal static string NoWorkspaceLoadedMessage {
            get {
                return ResourceManager.GetString("NoWorkspaceLoadedMessage", resourceCulture);
            }
        }
        
        internal static string NPWAOISelectionPageSubTitle {
            get {
                return ResourceManager.GetString("NPWAOISelectionPageSubTitle", resourceCulture);
            }
        }
        
        internal static string NPWAOISelectionPageTitle {
            get {
                return ResourceManager.GetString("NPWAOISelectionPageTitle", resourceCulture);
            }
        }
        
        internal static string NPWChartPanelCreationSubtitle {
            get {
                return ResourceManager.GetString("NPWChartPanelCreationSubtitle", resourceCulture);
            }
        }
        
        internal static string NPWChartPanelCreationTitle {
            get {
                return ResourceManager.GetString("NPWChartPanelCreationTitle", resourceCulture);
            }
        }
        
        internal static string NPWCommonDirectoryName {
            get {
                return ResourceManager.GetString("NPWCommonDirectoryName", resourceCulture);
            }
        }
        
        internal static string NPWCompilationScaleErrorMessage {
            get {
                return ResourceManager.GetString("NPWCompilationScaleErrorMessage", resourceCulture);
            }
        }
        
        internal static string NPWCreatingProductStatusDialogTitle {
            get {
                return ResourceManager.GetString("NPWCreatingProductStatusDialogTitle", resourceCulture);
            }
        }
        
        internal static string NPWDesktopWorkflowPageSubtitle {
            get {
                return ResourceManager.GetString("NPWDesktopWorkflowPageSubtitle", resourceCulture);
            }
        }
        
        internal static string NPWDesktopWorkflowPageTitle {
            get {
                return ResourceManager.GetString("NPWDesktopWorkflowPageTitle", resourceCulture);
            }
        }
        
        internal static string NPWErrorGetSolutionType {
            get {
                return ResourceManager.GetString("NPWErrorGetSolutionType", resourceCulture);
            }
        }
        
        internal static string NPWErrorLoadScaleBands {
            get {
                return ResourceManager.GetString("NPWErrorLoadScaleBands", resourceCulture);
            }
        }
        
        internal static string NPWErrorMetadataTable {
            get {
                return ResourceManager.GetString("NPWErrorMetadataTable", resourceCulture);
            }
        }
        
        internal static string NPWErrorScaleBandsDirectory {
            get {
                return ResourceManager.GetString("NPWErrorScaleBandsDirectory", resourceCulture);
            }
        }
        
        internal static string NPWInstanceMetadataPageSubTitle {
            get {
                return ResourceManager.GetString("NPWInstanceMetadataPageSubTitle", resourceCulture);
            }
        }
        
        internal static string NPWInstanceMetadataPageTitle {
            get {
                return ResourceManager.GetString("NPWInstanceMetadataPageTitle", resourceCulture);
            }
        }
        
        internal static string NPWInvalidNauticalPropertiesTitle {
            get {
                return ResourceManager.GetString("NPWInvalidNauticalPropertiesTitle", resourceCulture);
            }
        }
        
        internal static string NPWOverviewPageBulletTextAOISelection {
            get {
                return ResourceManager.GetString("NPWOverviewPageBulletTextAOISelection", resourceCulture);
            }
        }
        
        internal static string NPWOverviewPageBulletTextChartPanelCreationProcess {
            get {
                return ResourceManager.GetString("NPWOverviewPageBulletTextChartPanelCreationProcess", resourceCulture);
            }
        }
        
        internal static string NPWOverviewPageBulletTextImportExistingCell {
            get {
                return ResourceManager.GetString("NPWOverviewPageBulletTextImportExistingCell", resourceCulture);
            }
        }
        
        internal static string NPWOverviewPageBulletTextNewDataCompilationGroup {
            get {
                return ResourceManager.GetString("NPWOverviewPageBulletTextNewDataCompilationGroup", resourceCulture);
            }
        }
        
        internal static string NPWOverviewPageBulletTextPanelMetadata {
            get {
                return ResourceManager.GetString("NPWOverviewPageBulletTextPanelMetadata", resourceCulture);
            }
        }
        
        internal static string NPWOverviewPageBulletTextProductMetadataInformation {
            get {
                return ResourceManager.GetString("NPWOverviewPageBulletTextProductMetadataInformation", resourceCulture);
            }
        }
        
        internal static string NPWOverviewPageBulletTextProductNameDefinition {
            get {
                return ResourceManager.GetString("NPWOverviewPageBulletTextProductNameDefinition", resourceCulture);
            }
        }
        
        internal static string NPWOverviewPageBulletTextSummary {
            get {
                return ResourceManager.GetString("NPWOverviewPageBulletTextSummary", resourceCulture);
            }
        }
        
        internal static string NPWOverviewPageBulletTextWorkflowSelection {
            get {
                return ResourceManager.GetString("NPWOverviewPageBulletTextWorkflowSelection", resourceCulture);
            }
        }
        
        internal static string NPWOverviewPageIntroductionText {
            get {
                return ResourceManager.GetString("NPWOverviewPageIntroductionText", resourceCulture);
            }
        }
        
        internal static string NPWOverviewPageLinkLabelText {
            get {
                return ResourceManager.GetString("NPWOverviewPageLinkLabelText", resourceCulture);
            }
        }
        
        internal static string NPWOverviewPageSubTitle {
            get {
                return ResourceManager.GetString("NPWOverviewPageSubTitle", resourceCulture);
            }
        }
        
        internal static string NPWOverviewPageTitle {
            get {
                return ResourceManager.GetString("NPWOverviewPageTitle", resourceCulture);
            }
        }
        
        internal static string NPWPreconditionErrorsPrompt {
            get {
                return ResourceManager.GetString("NPWPreconditionErrorsPrompt", resourceCulture);
            }
        }
        
        internal static string NPWProductAlreadyExists {
            get {
                return ResourceManager.GetString("NPWProductAlreadyExists", resourceCulture);
            }
        }
        
        internal static string NPWProductMetadataPageSubTitle {
            get {
                return ResourceManager.GetString("NPWProductMetadataPageSubTitle", resourceCulture);
            }
        }
        
        internal static string NPWProductMetadataPageTitle {
            get {
                return ResourceManager.GetString("NPWProductMetadataPageTitle", resourceCulture);
            }
        }
        
        internal static string NPWProductSummaryPageSubTitle {
            get {
                return ResourceManager.GetString("NPWProductSummaryPageSubTitle", resourceCulture);
            }
        }
        
        internal static string NPWProductSummaryPageTitle {
            get {
                return ResourceManager.GetString("NPWProductSummaryPageTitle", resourceCulture);
            }
        }
        
        internal static string NPWS57ProductDefinitionPageSubTitle {
            get {
                return ResourceManager.GetString("NPWS57ProductDefinitionPageSubTitle", resourceCulture);
            }
        }
        
        internal static string NPWS57ProductDefinitionPageTitle {
            get {
                return ResourceManager.GetString("NPWS57ProductDefinitionPageTitle", resourceCulture);
            }
        }
        
        internal static string NPWTitle {
            get {
                return ResourceManager.GetString("NPWTitle", resourceCulture);
            }
        }
        
        internal static string NPWUnableToLaunchMessage {
            get {
                return ResourceManager.GetString("NPWUnableToLaunchMessage", resourceCulture);
            }
        }
        
        internal static string NTM_DBS_Requires {
            get {
                return ResourceManager.GetString("NTM_DBS_Requires", resourceCulture);
            }
        }
        
        internal static string NTMDate {
            get {
                return ResourceManager.GetString("NTMDate", resourceCulture);
            }
        }
        
        internal static string NTMDateDes {
            get {
                return ResourceManager.GetString("NTMDateDes", resourceCulture);
            }
        }
        
        internal static string NTMEditionNumber {
            get {
                return ResourceManager.GetString("NTMEditionNumber", resourceCulture);
            }
        }
        
        internal static string NTMEditionNumberDes {
            get {
                return ResourceManager.GetString("NTMEditionNumberDes", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap NTMImage2 {
            get {
                object obj = ResourceManager.GetObject("NTMImage2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string NTMOutPathNotValid {
            get {
                return ResourceManager.GetString("NTMOutPathNotValid", resourceCulture);
            }
        }
        
        internal static string NTMParserCmdName {
            get {
                return ResourceManager.GetString("NTMParserCmdName", resourceCulture);
            }
        }
        
        internal static string NTMParserMsg {
            get {
                return ResourceManager.GetString("NTMParserMsg", resourceCulture);
            }
        }
        
        internal static string NTMToolMessage {
            get {
                return ResourceManager.GetString("NTMToolMessage", resourceCulture);
            }
        }
        
        internal static string NumberofKAPPs {
            get {
                return ResourceManager.GetString("NumberofKAPPs", resourceCulture);
            }
        }
        
        internal static string NumberofKAPPsDes {
            get {
                return ResourceManager.GetString("NumberofKAPPsDes", resourceCulture);
            }
        }
        
        internal static string OpeningFGDBWorkspace {
            get {
                return ResourceManager.GetString("OpeningFGDBWorkspace", resourceCulture);
            }
        }
        
        internal static string OpenNTMFileErr {
            get {
                return ResourceManager.GetString("OpenNTMFileErr", resourceCulture);
            }
        }
        
        internal static string OperationAborted {
            get {
                return ResourceManager.GetString("OperationAborted", resourceCulture);
            }
        }
        
        internal static string OrigIDFieldAdding {
            get {
                return ResourceManager.GetString("OrigIDFieldAdding", resourceCulture);
            }
        }
        
        internal static string OutputFeatureClass {
            get {
                return ResourceManager.GetString("OutputFeatureClass", resourceCulture);
            }
        }
        
        internal static string OutputFile {
            get {
                return ResourceManager.GetString("OutputFile", resourceCulture);
            }
        }
        
        internal static string OutputScale {
            get {
                return ResourceManager.GetString("OutputScale", resourceCulture);
            }
        }
        
        internal static string OverwriteExistingFilePrompt {
            get {
                return ResourceManager.GetString("OverwriteExistingFilePrompt", resourceCulture);
            }
        }
        
        internal static string OverwriteFileMsg {
            get {
                return ResourceManager.GetString("OverwriteFileMsg", resourceCulture);
            }
        }
        
        internal static string OwnerWorkspaceMismatch {
            get {
                return ResourceManager.GetString("OwnerWorkspaceMismatch", resourceCulture);
            }
        }
        
        internal static string PanelNumber {
            get {
                return ResourceManager.GetString("PanelNumber", resourceCulture);
            }
        }
        
        internal static string PanelNumberDes {
            get {
                return ResourceManager.GetString("PanelNumberDes", resourceCulture);
            }
        }
        
        internal static string PanelScale {
            get {
                return ResourceManager.GetString("PanelScale", resourceCulture);
            }
        }
        
        internal static string PanelScaleDes {
            get {
                return ResourceManager.GetString("PanelScaleDes", resourceCulture);
            }
        }
        
        internal static string PanelTitle {
            get {
                return ResourceManager.GetString("PanelTitle", resourceCulture);
            }
        }
        
        internal static string PanelTitleDes {
            get {
                return ResourceManager.GetString("PanelTitleDes", resourceCulture);
            }
        }
        
        internal static string PanelType {
            get {
                return ResourceManager.GetString("PanelType", resourceCulture);
            }
        }
        
        internal static string PanelTypeDes {
            get {
                return ResourceManager.GetString("PanelTypeDes", resourceCulture);
            }
        }
    }
}
