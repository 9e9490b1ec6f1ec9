namespace ESRI.Production.Nautical.Properties {
    internal partial class Resources {
        
        internal static System.Drawing.Bitmap ParserImg2 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ParserImg2", resourceCulture)));
            }
        }
        
        internal static string ParsingComplete {
            get {
                return ResourceManager.GetString("ParsingComplete", resourceCulture);
            }
        }
        
        internal static string PDUpgradeFailedInvalidSchema {
            get {
                return ResourceManager.GetString("PDUpgradeFailedInvalidSchema", resourceCulture);
            }
        }
        
        internal static string PDUpgradeFailedMissingTable {
            get {
                return ResourceManager.GetString("PDUpgradeFailedMissingTable", resourceCulture);
            }
        }
        
        internal static string PDUpgradeFailedTableExistsError {
            get {
                return ResourceManager.GetString("PDUpgradeFailedTableExistsError", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap PL_AOI_Loader {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PL_AOI_Loader", resourceCulture)));
            }
        }
        
        internal static string PLAOILoader {
            get {
                return ResourceManager.GetString("PLAOILoader", resourceCulture);
            }
        }
        
        internal static string PLAOILoaderCompleteMessage {
            get {
                return ResourceManager.GetString("PLAOILoaderCompleteMessage", resourceCulture);
            }
        }
        
        internal static string PLAOILoaderMessage {
            get {
                return ResourceManager.GetString("PLAOILoaderMessage", resourceCulture);
            }
        }
        
        internal static string PLCannotUpgrade {
            get {
                return ResourceManager.GetString("PLCannotUpgrade", resourceCulture);
            }
        }
        
        internal static string PLFileCheckedOut {
            get {
                return ResourceManager.GetString("PLFileCheckedOut", resourceCulture);
            }
        }
        
        internal static string PLFileCheckOutFail {
            get {
                return ResourceManager.GetString("PLFileCheckOutFail", resourceCulture);
            }
        }
        
        internal static string PLFileCheckOutFailCaption {
            get {
                return ResourceManager.GetString("PLFileCheckOutFailCaption", resourceCulture);
            }
        }
        
        internal static string PLTSNauticalToolbarCaption {
            get {
                return ResourceManager.GetString("PLTSNauticalToolbarCaption", resourceCulture);
            }
        }
        
        internal static string PLTSNauticalToolbarName {
            get {
                return ResourceManager.GetString("PLTSNauticalToolbarName", resourceCulture);
            }
        }
        
        internal static string PLTSUnitSelectionDUNICaption {
            get {
                return ResourceManager.GetString("PLTSUnitSelectionDUNICaption", resourceCulture);
            }
        }
        
        internal static string PLTSUnitSelectionDUNIProperty {
            get {
                return ResourceManager.GetString("PLTSUnitSelectionDUNIProperty", resourceCulture);
            }
        }
        
        internal static string PLTSUnitSelectionDUNIToolMessage {
            get {
                return ResourceManager.GetString("PLTSUnitSelectionDUNIToolMessage", resourceCulture);
            }
        }
        
        internal static string PLTSUnitSelectionDUNITooltip {
            get {
                return ResourceManager.GetString("PLTSUnitSelectionDUNITooltip", resourceCulture);
            }
        }
        
        internal static string PLTSUnitSelectionHUNICaption {
            get {
                return ResourceManager.GetString("PLTSUnitSelectionHUNICaption", resourceCulture);
            }
        }
        
        internal static string PLTSUnitSelectionHUNIProperty {
            get {
                return ResourceManager.GetString("PLTSUnitSelectionHUNIProperty", resourceCulture);
            }
        }
        
        internal static string PLTSUnitSelectionHUNIToolMessage {
            get {
                return ResourceManager.GetString("PLTSUnitSelectionHUNIToolMessage", resourceCulture);
            }
        }
        
        internal static string PLTSUnitSelectionHUNITooltip {
            get {
                return ResourceManager.GetString("PLTSUnitSelectionHUNITooltip", resourceCulture);
            }
        }
        
        internal static string PLTSUnitSelectionProjectName {
            get {
                return ResourceManager.GetString("PLTSUnitSelectionProjectName", resourceCulture);
            }
        }
        
        internal static string PLTSUnitSelectionPUNICaption {
            get {
                return ResourceManager.GetString("PLTSUnitSelectionPUNICaption", resourceCulture);
            }
        }
        
        internal static string PLTSUnitSelectionPUNIProperty {
            get {
                return ResourceManager.GetString("PLTSUnitSelectionPUNIProperty", resourceCulture);
            }
        }
        
        internal static string PLTSUnitSelectionPUNIToolMessage {
            get {
                return ResourceManager.GetString("PLTSUnitSelectionPUNIToolMessage", resourceCulture);
            }
        }
        
        internal static string PLTSUnitSelectionPUNITooltip {
            get {
                return ResourceManager.GetString("PLTSUnitSelectionPUNITooltip", resourceCulture);
            }
        }
        
        internal static string PLTSUnitSelectionToolbarCaption {
            get {
                return ResourceManager.GetString("PLTSUnitSelectionToolbarCaption", resourceCulture);
            }
        }
        
        internal static string PLTSUnitSelectionToolbarName {
            get {
                return ResourceManager.GetString("PLTSUnitSelectionToolbarName", resourceCulture);
            }
        }
        
        internal static string PointsUnitCaption {
            get {
                return ResourceManager.GetString("PointsUnitCaption", resourceCulture);
            }
        }
        
        internal static string PostponeDBCreationTooltip {
            get {
                return ResourceManager.GetString("PostponeDBCreationTooltip", resourceCulture);
            }
        }
        
        internal static string ProblemRetrivingUniqValues {
            get {
                return ResourceManager.GetString("ProblemRetrivingUniqValues", resourceCulture);
            }
        }
        
        internal static string ProcessComplete {
            get {
                return ResourceManager.GetString("ProcessComplete", resourceCulture);
            }
        }
        
        internal static string ProductClassMissingDMV {
            get {
                return ResourceManager.GetString("ProductClassMissingDMV", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ProductLibraryConfigureSetCDROwnerWorkspace2 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ProductLibraryConfigureSetCDROwnerWorkspace2", resourceCulture)));
            }
        }
        
        internal static string ProductMetadataException {
            get {
                return ResourceManager.GetString("ProductMetadataException", resourceCulture);
            }
        }
        
        internal static string ProductNotCheckedOut {
            get {
                return ResourceManager.GetString("ProductNotCheckedOut", resourceCulture);
            }
        }
        
        internal static string ProdUpdateTableCreationDate {
            get {
                return ResourceManager.GetString("ProdUpdateTableCreationDate", resourceCulture);
            }
        }
        
        internal static string ProdUpdateTableFileName {
            get {
                return ResourceManager.GetString("ProdUpdateTableFileName", resourceCulture);
            }
        }
        
        internal static string PropertyControlArray {
            get {
                return ResourceManager.GetString("PropertyControlArray", resourceCulture);
            }
        }
        
        internal static string PublishCommand {
            get {
                return ResourceManager.GetString("PublishCommand", resourceCulture);
            }
        }
        
        internal static string PublishedProductEditionUpdateMessage {
            get {
                return ResourceManager.GetString("PublishedProductEditionUpdateMessage", resourceCulture);
            }
        }
        
        internal static string PublisherDialogName {
            get {
                return ResourceManager.GetString("PublisherDialogName", resourceCulture);
            }
        }
        
        internal static string PublishImpossibleMessage {
            get {
                return ResourceManager.GetString("PublishImpossibleMessage", resourceCulture);
            }
        }
        
        internal static string PublishOrRejectExportFirst {
            get {
                return ResourceManager.GetString("PublishOrRejectExportFirst", resourceCulture);
            }
        }
        
        internal static string PythonNotInstalled {
            get {
                return ResourceManager.GetString("PythonNotInstalled", resourceCulture);
            }
        }
        
        internal static string Radius {
            get {
                return ResourceManager.GetString("Radius", resourceCulture);
            }
        }
        
        internal static string RadiusUnit {
            get {
                return ResourceManager.GetString("RadiusUnit", resourceCulture);
            }
        }
        
        internal static string RAL {
            get {
                return ResourceManager.GetString("RAL", resourceCulture);
            }
        }
        
        internal static string RatsNotesTableFailed {
            get {
                return ResourceManager.GetString("RatsNotesTableFailed", resourceCulture);
            }
        }
        
        internal static string ReadOnlyFile {
            get {
                return ResourceManager.GetString("ReadOnlyFile", resourceCulture);
            }
        }
        
        internal static string ReadOnlyFolder {
            get {
                return ResourceManager.GetString("ReadOnlyFolder", resourceCulture);
            }
        }
        
        internal static string Ref {
            get {
                return ResourceManager.GetString("Ref", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap RefreshTree {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("RefreshTree", resourceCulture)));
            }
        }
        
        internal static string RegisteringReplica {
            get {
                return ResourceManager.GetString("RegisteringReplica", resourceCulture);
            }
        }
        
        internal static string RelationshipFilterAll {
            get {
                return ResourceManager.GetString("RelationshipFilterAll", resourceCulture);
            }
        }
        
        internal static string RelationshipFilterCollections {
            get {
                return ResourceManager.GetString("RelationshipFilterCollections", resourceCulture);
            }
        }
        
        internal static string RelationshipFilterMasterSlaves {
            get {
                return ResourceManager.GetString("RelationshipFilterMasterSlaves", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap RelationshipManager {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("RelationshipManager", resourceCulture)));
            }
        }
        
        internal static string RelationshipManager_PotentialSlavesGroupName {
            get {
                return ResourceManager.GetString("RelationshipManager_PotentialSlavesGroupName", resourceCulture);
            }
        }
        
        internal static string RelationshipManagerBatchCreate {
            get {
                return ResourceManager.GetString("RelationshipManagerBatchCreate", resourceCulture);
            }
        }
        
        internal static string RelationshipManagerCommandCaption {
            get {
                return ResourceManager.GetString("RelationshipManagerCommandCaption", resourceCulture);
            }
        }
        
        internal static string RelationshipManagerCommandMessage {
            get {
                return ResourceManager.GetString("RelationshipManagerCommandMessage", resourceCulture);
            }
        }
        
        internal static string RelationshipManagerCommandTooltip {
            get {
                return ResourceManager.GetString("RelationshipManagerCommandTooltip", resourceCulture);
            }
        }
        
        internal static string RelationshipManagerDialogCaption {
            get {
                return ResourceManager.GetString("RelationshipManagerDialogCaption", resourceCulture);
            }
        }
        
        internal static string RelationshipManagerDialogName {
            get {
                return ResourceManager.GetString("RelationshipManagerDialogName", resourceCulture);
            }
        }
        
        internal static string RelationshipManagerManyMasterSlaveCreated {
            get {
                return ResourceManager.GetString("RelationshipManagerManyMasterSlaveCreated", resourceCulture);
            }
        }
        
        internal static string RelationshipManagerManyMasterSlavesAmbiguous {
            get {
                return ResourceManager.GetString("RelationshipManagerManyMasterSlavesAmbiguous", resourceCulture);
            }
        }
        
        internal static string RelationshipManagerProgressbarCaption {
            get {
                return ResourceManager.GetString("RelationshipManagerProgressbarCaption", resourceCulture);
            }
        }
        
        internal static string RelationshipManagerProgressbarDescription {
            get {
                return ResourceManager.GetString("RelationshipManagerProgressbarDescription", resourceCulture);
            }
        }
        
        internal static string RelationshipManagerProjectName {
            get {
                return ResourceManager.GetString("RelationshipManagerProjectName", resourceCulture);
            }
        }
        
        internal static string RelationshipManagerSingleMasterSlaveCreated {
            get {
                return ResourceManager.GetString("RelationshipManagerSingleMasterSlaveCreated", resourceCulture);
            }
        }
        
        internal static string RelationshipManagerSingleMasterSlavesAmbiguous {
            get {
                return ResourceManager.GetString("RelationshipManagerSingleMasterSlavesAmbiguous", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap RelocateImg {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("RelocateImg", resourceCulture)));
            }
        }
        
        internal static string RelocateOnlyPoint {
            get {
                return ResourceManager.GetString("RelocateOnlyPoint", resourceCulture);
            }
        }
        
        internal static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        internal static string RemoveCollectionMemberOperation {
            get {
                return ResourceManager.GetString("RemoveCollectionMemberOperation", resourceCulture);
            }
        }
        
        internal static string RemoveDupes {
            get {
                return ResourceManager.GetString("RemoveDupes", resourceCulture);
            }
        }
        
        internal static string RemoveDuplicateNotesFailure {
            get {
                return ResourceManager.GetString("RemoveDuplicateNotesFailure", resourceCulture);
            }
        }
        
        internal static string RemoveDuplicateNotesSuccess {
            get {
                return ResourceManager.GetString("RemoveDuplicateNotesSuccess", resourceCulture);
            }
        }
        
        internal static string RemoveOrphanFREL {
            get {
                return ResourceManager.GetString("RemoveOrphanFREL", resourceCulture);
            }
        }
        
        internal static string RemoveSlaveOperation {
            get {
                return ResourceManager.GetString("RemoveSlaveOperation", resourceCulture);
            }
        }
        
        internal static string RemovingDupl {
            get {
                return ResourceManager.GetString("RemovingDupl", resourceCulture);
            }
        }
        
        internal static string ReplicaExistsCaption {
            get {
                return ResourceManager.GetString("ReplicaExistsCaption", resourceCulture);
            }
        }
        
        internal static string RoundingRuleDefinitionCommandCaption {
            get {
                return ResourceManager.GetString("RoundingRuleDefinitionCommandCaption", resourceCulture);
            }
        }
        
        internal static string RoundingRuleDefinitionCommandMessage {
            get {
                return ResourceManager.GetString("RoundingRuleDefinitionCommandMessage", resourceCulture);
            }
        }
        
        internal static string RoundingRuleDefinitionCommandName {
            get {
                return ResourceManager.GetString("RoundingRuleDefinitionCommandName", resourceCulture);
            }
        }
        
        internal static string RoundingRuleDefinitionCommandToolTip {
            get {
                return ResourceManager.GetString("RoundingRuleDefinitionCommandToolTip", resourceCulture);
            }
        }
        
        internal static string RoundingRuleDefinitionDlg_Error1 {
            get {
                return ResourceManager.GetString("RoundingRuleDefinitionDlg_Error1", resourceCulture);
            }
        }
        
        internal static string RoundingRuleDefinitionDlg_Error2 {
            get {
                return ResourceManager.GetString("RoundingRuleDefinitionDlg_Error2", resourceCulture);
            }
        }
        
        internal static string RoundingRuleDefinitionDlg_Error3 {
            get {
                return ResourceManager.GetString("RoundingRuleDefinitionDlg_Error3", resourceCulture);
            }
        }
        
        internal static string RoundingRuleDefinitionDlg_Error4 {
            get {
                return ResourceManager.GetString("RoundingRuleDefinitionDlg_Error4", resourceCulture);
            }
        }
        
        internal static string RoundingRuleDefinitionDlg_Error5 {
            get {
                return ResourceManager.GetString("RoundingRuleDefinitionDlg_Error5", resourceCulture);
            }
        }
        
        internal static string RoundingRuleDefinitionDlg_NameDuplicate {
            get {
                return ResourceManager.GetString("RoundingRuleDefinitionDlg_NameDuplicate", resourceCulture);
            }
        }
        
        internal static string RoundingRuleDefinitionDlg_NameError {
            get {
                return ResourceManager.GetString("RoundingRuleDefinitionDlg_NameError", resourceCulture);
            }
        }
        
        internal static string RoundingRuleDefinitionDlg_OpenFailed {
            get {
                return ResourceManager.GetString("RoundingRuleDefinitionDlg_OpenFailed", resourceCulture);
            }
        }
        
        internal static string RoundingRuleDefinitionDlg_PrecisionError {
            get {
                return ResourceManager.GetString("RoundingRuleDefinitionDlg_PrecisionError", resourceCulture);
            }
        }
        
        internal static string RoundingRuleDefinitionDlg_SaveFailed {
            get {
                return ResourceManager.GetString("RoundingRuleDefinitionDlg_SaveFailed", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap RoundingRulesDefinition {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("RoundingRulesDefinition", resourceCulture)));
            }
        }
        
        internal static string S57Post_ErrorUnVerifiedFeatures {
            get {
                return ResourceManager.GetString("S57Post_ErrorUnVerifiedFeatures", resourceCulture);
            }
        }
        
        internal static string S57Post_ReReconcile {
            get {
                return ResourceManager.GetString("S57Post_ReReconcile", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap S57PostCommand {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("S57PostCommand", resourceCulture)));
            }
        }
        
        internal static string S57PostCommandCaption {
            get {
                return ResourceManager.GetString("S57PostCommandCaption", resourceCulture);
            }
        }
        
        internal static string S57PostCommandMessage {
            get {
                return ResourceManager.GetString("S57PostCommandMessage", resourceCulture);
            }
        }
        
        internal static string S57PostCommandName {
            get {
                return ResourceManager.GetString("S57PostCommandName", resourceCulture);
            }
        }
        
        internal static string S57PostCommandToolTip {
            get {
                return ResourceManager.GetString("S57PostCommandToolTip", resourceCulture);
            }
        }
        
        internal static string SampleExportToolTip {
            get {
                return ResourceManager.GetString("SampleExportToolTip", resourceCulture);
            }
        }
        
        internal static string SaveExportDlgTitle {
            get {
                return ResourceManager.GetString("SaveExportDlgTitle", resourceCulture);
            }
        }
        
        internal static string SaveExportMetadataErrorCaption {
            get {
                return ResourceManager.GetString("SaveExportMetadataErrorCaption", resourceCulture);
            }
        }
        
        internal static string SBO {
            get {
                return ResourceManager.GetString("SBO", resourceCulture);
            }
        }
        
        internal static string ScaleBarCommandCaption {
            get {
                return ResourceManager.GetString("ScaleBarCommandCaption", resourceCulture);
            }
        }
        
        internal static string ScaleBarCommandMessage {
            get {
                return ResourceManager.GetString("ScaleBarCommandMessage", resourceCulture);
            }
        }
        
        internal static string ScaleBarCommandToolTip {
            get {
                return ResourceManager.GetString("ScaleBarCommandToolTip", resourceCulture);
            }
        }
        
        internal static string ScaleBarsSettings {
            get {
                return ResourceManager.GetString("ScaleBarsSettings", resourceCulture);
            }
        }
        
        internal static string SDEWorkspaceNotVersioned {
            get {
                return ResourceManager.GetString("SDEWorkspaceNotVersioned", resourceCulture);
            }
        }
        
        internal static string SearchDuplicate {
            get {
                return ResourceManager.GetString("SearchDuplicate", resourceCulture);
            }
        }
        
        internal static string SearchOrphanNoteJoins {
            get {
                return ResourceManager.GetString("SearchOrphanNoteJoins", resourceCulture);
            }
        }
        
        internal static string SecondsFailed {
            get {
                return ResourceManager.GetString("SecondsFailed", resourceCulture);
            }
        }
        
        internal static string SeeErrorLog {
            get {
                return ResourceManager.GetString("SeeErrorLog", resourceCulture);
            }
        }
        
        internal static string SelBELVEDORFile {
            get {
                return ResourceManager.GetString("SelBELVEDORFile", resourceCulture);
            }
        }
        
        internal static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        internal static string SelectAOIsCompScaleMismatch {
            get {
                return ResourceManager.GetString("SelectAOIsCompScaleMismatch", resourceCulture);
            }
        }
        
        internal static string SelectedAOIAlreadyUsed {
            get {
                return ResourceManager.GetString("SelectedAOIAlreadyUsed", resourceCulture);
            }
        }
        
        internal static string SelectedFeatures {
            get {
                return ResourceManager.GetString("SelectedFeatures", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap SelectFeature2 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("SelectFeature2", resourceCulture)));
            }
        }
        
        internal static string SelectMasterDialogCaption {
            get {
                return ResourceManager.GetString("SelectMasterDialogCaption", resourceCulture);
            }
        }
        
        internal static string SelectMasterDialogCommandOK {
            get {
                return ResourceManager.GetString("SelectMasterDialogCommandOK", resourceCulture);
            }
        }
        
        internal static string SelectS57ImportCell {
            get {
                return ResourceManager.GetString("SelectS57ImportCell", resourceCulture);
            }
        }
        
        internal static string SelectUnverifiedFeaturesCommand {
            get {
                return ResourceManager.GetString("SelectUnverifiedFeaturesCommand", resourceCulture);
            }
        }
        
        internal static string SelectUnverifiedFeaturesCommandAllVerifiedMessage {
            get {
                return ResourceManager.GetString("SelectUnverifiedFeaturesCommandAllVerifiedMessage", resourceCulture);
            }
        }
        
        internal static string SelectUnverifiedFeaturesCommandCaption {
            get {
                return ResourceManager.GetString("SelectUnverifiedFeaturesCommandCaption", resourceCulture);
            }
        }
        
        internal static string SelectUnverifiedFeaturesCommandMessage {
            get {
                return ResourceManager.GetString("SelectUnverifiedFeaturesCommandMessage", resourceCulture);
            }
        }
        
        internal static string SelectUnverifiedFeaturesCommandName {
            get {
                return ResourceManager.GetString("SelectUnverifiedFeaturesCommandName", resourceCulture);
            }
        }
        
        internal static string SelectUnverifiedFeaturesCommandToolTip {
            get {
                return ResourceManager.GetString("SelectUnverifiedFeaturesCommandToolTip", resourceCulture);
            }
        }
        
        internal static string SelectWithDqyarea {
            get {
                return ResourceManager.GetString("SelectWithDqyarea", resourceCulture);
            }
        }
        
        internal static string SelFeatureMsg {
            get {
                return ResourceManager.GetString("SelFeatureMsg", resourceCulture);
            }
        }
        
        internal static string SelToolFailed {
            get {
                return ResourceManager.GetString("SelToolFailed", resourceCulture);
            }
        }
        
        internal static string SelWS {
            get {
                return ResourceManager.GetString("SelWS", resourceCulture);
            }
        }
        
        internal static string SelWSNull {
            get {
                return ResourceManager.GetString("SelWSNull", resourceCulture);
            }
        }
        
        internal static string SetEditTaskError {
            get {
                return ResourceManager.GetString("SetEditTaskError", resourceCulture);
            }
        }
        
        internal static string Shift {
            get {
                return ResourceManager.GetString("Shift", resourceCulture);
            }
        }
        
        internal static string SortOrder {
            get {
                return ResourceManager.GetString("SortOrder", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap SoundP2 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("SoundP2", resourceCulture)));
            }
        }
        
        internal static string SourceDiagramEditSessionStartedMessage {
            get {
                return ResourceManager.GetString("SourceDiagramEditSessionStartedMessage", resourceCulture);
            }
        }
        
        internal static string SourceDiagramMessageCaption {
            get {
                return ResourceManager.GetString("SourceDiagramMessageCaption", resourceCulture);
            }
        }
        
        internal static string SourceDiagramRestictiveFeatureIsNotSelected {
            get {
                return ResourceManager.GetString("SourceDiagramRestictiveFeatureIsNotSelected", resourceCulture);
            }
        }
        
        internal static string SourceDiagramRestrictiveLayerIsMissing {
            get {
                return ResourceManager.GetString("SourceDiagramRestrictiveLayerIsMissing", resourceCulture);
            }
        }
        
        internal static string SourceDiagramSourceAttributeIsMissing {
            get {
                return ResourceManager.GetString("SourceDiagramSourceAttributeIsMissing", resourceCulture);
            }
        }
        
        internal static string SourceDiagramSourceFeaturesAreMissing {
            get {
                return ResourceManager.GetString("SourceDiagramSourceFeaturesAreMissing", resourceCulture);
            }
        }
        
        internal static string SourceDiagramSourceLayerIsMissing {
            get {
                return ResourceManager.GetString("SourceDiagramSourceLayerIsMissing", resourceCulture);
            }
        }
        
        internal static string SourceDiagramToolCaption {
            get {
                return ResourceManager.GetString("SourceDiagramToolCaption", resourceCulture);
            }
        }
        
        internal static string SourceDiagramToolMessage {
            get {
                return ResourceManager.GetString("SourceDiagramToolMessage", resourceCulture);
            }
        }
        
        internal static string SourceDiagramToolToolTip {
            get {
                return ResourceManager.GetString("SourceDiagramToolToolTip", resourceCulture);
            }
        }
        
        internal static string SouthLatIsNotValid {
            get {
                return ResourceManager.GetString("SouthLatIsNotValid", resourceCulture);
            }
        }
        
        internal static string StackTrace {
            get {
                return ResourceManager.GetString("StackTrace", resourceCulture);
            }
        }
        
        internal static string StartThinning {
            get {
                return ResourceManager.GetString("StartThinning", resourceCulture);
            }
        }
        
        internal static string Subject {
            get {
                return ResourceManager.GetString("Subject", resourceCulture);
            }
        }
        
        internal static string SupportedGeomTypes {
            get {
                return ResourceManager.GetString("SupportedGeomTypes", resourceCulture);
            }
        }
        
        internal static string SymbologyPath {
            get {
                return ResourceManager.GetString("SymbologyPath", resourceCulture);
            }
        }
        
        internal static string TargetContainsReplica {
            get {
                return ResourceManager.GetString("TargetContainsReplica", resourceCulture);
            }
        }
        
        internal static string TargetLayerFieldName {
            get {
                return ResourceManager.GetString("TargetLayerFieldName", resourceCulture);
            }
        }
        
        internal static string TempSymbologyPath {
            get {
                return ResourceManager.GetString("TempSymbologyPath", resourceCulture);
            }
        }
        
        internal static string TextFilter {
            get {
                return ResourceManager.GetString("TextFilter", resourceCulture);
            }
        }
        
        internal static string ThinnigToolRadiusNotMoreThanZero {
            get {
                return ResourceManager.GetString("ThinnigToolRadiusNotMoreThanZero", resourceCulture);
            }
        }
        
        internal static string True {
            get {
                return ResourceManager.GetString("True", resourceCulture);
            }
        }
        
        internal static string TurnOffWordWrap {
            get {
                return ResourceManager.GetString("TurnOffWordWrap", resourceCulture);
            }
        }
        
        internal static string UCFieldsNotAvailable {
            get {
                return ResourceManager.GetString("UCFieldsNotAvailable", resourceCulture);
            }
        }
        
        internal static string UnableAddNote {
            get {
                return ResourceManager.GetString("UnableAddNote", resourceCulture);
            }
        }
        
        internal static string UnableAttachNote {
            get {
                return ResourceManager.GetString("UnableAttachNote", resourceCulture);
            }
        }
        
        internal static string UnableCreatePoint {
            get {
                return ResourceManager.GetString("UnableCreatePoint", resourceCulture);
            }
        }
        
        internal static string UnableCreatePolygon {
            get {
                return ResourceManager.GetString("UnableCreatePolygon", resourceCulture);
            }
        }
        
        internal static string UnableCreatePolyline {
            get {
                return ResourceManager.GetString("UnableCreatePolyline", resourceCulture);
            }
        }
        
        internal static string UnableEditNote {
            get {
                return ResourceManager.GetString("UnableEditNote", resourceCulture);
            }
        }
        
        internal static string UnableLocateEditableLayers {
            get {
                return ResourceManager.GetString("UnableLocateEditableLayers", resourceCulture);
            }
        }
        
        internal static string UnableRemoveDuplicates {
            get {
                return ResourceManager.GetString("UnableRemoveDuplicates", resourceCulture);
            }
        }
        
        internal static string UnableSelFature {
            get {
                return ResourceManager.GetString("UnableSelFature", resourceCulture);
            }
        }
        
        internal static string UndoCheckOutProduct {
            get {
                return ResourceManager.GetString("UndoCheckOutProduct", resourceCulture);
            }
        }
        
        internal static string UndoCheckOutProductZipFile {
            get {
                return ResourceManager.GetString("UndoCheckOutProductZipFile", resourceCulture);
            }
        }
        
        internal static string UniqueFeaturesFound {
            get {
                return ResourceManager.GetString("UniqueFeaturesFound", resourceCulture);
            }
        }
        
        internal static string UnitConversion_NoCKB {
            get {
                return ResourceManager.GetString("UnitConversion_NoCKB", resourceCulture);
            }
        }
        
        internal static string UnitConversion_TablesNotInCKB {
            get {
                return ResourceManager.GetString("UnitConversion_TablesNotInCKB", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap UnitConversionDefinition {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("UnitConversionDefinition", resourceCulture)));
            }
        }
        
        internal static string UnitConversionDefinitionCommandCaption {
            get {
                return ResourceManager.GetString("UnitConversionDefinitionCommandCaption", resourceCulture);
            }
        }
        
        internal static string UnitConversionDefinitionCommandMessage {
            get {
                return ResourceManager.GetString("UnitConversionDefinitionCommandMessage", resourceCulture);
            }
        }
        
        internal static string UnitConversionDefinitionCommandName {
            get {
                return ResourceManager.GetString("UnitConversionDefinitionCommandName", resourceCulture);
            }
        }
        
        internal static string UnitConversionDefinitionCommandToolTip {
            get {
                return ResourceManager.GetString("UnitConversionDefinitionCommandToolTip", resourceCulture);
            }
        }
        
        internal static string UnitConversionDlg_ConversionInUse {
            get {
                return ResourceManager.GetString("UnitConversionDlg_ConversionInUse", resourceCulture);
            }
        }
        
        internal static string UnitConversionDlg_NoDuplicateIDs {
            get {
                return ResourceManager.GetString("UnitConversionDlg_NoDuplicateIDs", resourceCulture);
            }
        }
        
        internal static string UnitConversionDlg_NoNegativeIDs {
            get {
                return ResourceManager.GetString("UnitConversionDlg_NoNegativeIDs", resourceCulture);
            }
        }
        
        internal static string UnitConversionDlg_NoNullValues {
            get {
                return ResourceManager.GetString("UnitConversionDlg_NoNullValues", resourceCulture);
            }
        }
        
        internal static string UnitConversionDlg_OpenFailed {
            get {
                return ResourceManager.GetString("UnitConversionDlg_OpenFailed", resourceCulture);
            }
        }
        
        internal static string UnitConversionDlg_SaveFailed {
            get {
                return ResourceManager.GetString("UnitConversionDlg_SaveFailed", resourceCulture);
            }
        }
        
        internal static string UnitsConversion {
            get {
                return ResourceManager.GetString("UnitsConversion", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap UnitsConversionImg2 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("UnitsConversionImg2", resourceCulture)));
            }
        }
        
        internal static string UnitsConversionToolMessage {
            get {
                return ResourceManager.GetString("UnitsConversionToolMessage", resourceCulture);
            }
        }
        
        internal static string UnknownAction {
            get {
                return ResourceManager.GetString("UnknownAction", resourceCulture);
            }
        }
        
        internal static string UnknownProductType {
            get {
                return ResourceManager.GetString("UnknownProductType", resourceCulture);
            }
        }
        
        internal static string UnpublishCommand {
            get {
                return ResourceManager.GetString("UnpublishCommand", resourceCulture);
            }
        }
        
        internal static string UnspecifiedError {
            get {
                return ResourceManager.GetString("UnspecifiedError", resourceCulture);
            }
        }
        
        internal static string UnsupportLayerType {
            get {
                return ResourceManager.GetString("UnsupportLayerType", resourceCulture);
            }
        }
        
        internal static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        internal static string UploadingZIPToPL {
            get {
                return ResourceManager.GetString("UploadingZIPToPL", resourceCulture);
            }
        }
    }
}
